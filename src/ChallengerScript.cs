/*
 * Sets up a revenant character from a ChallengerInfo record and stores those records in
 * PlayerPrefs. SetChallengerInfo writes the name and level labels, scales the health bar, sets
 * health, shows the chosen helmet, armor, body mesh, eyes and hair, then tints renderers from the
 * two static palettes. A requested weapon is held in toSet and handed to the sword in the next
 * LateUpdate. The static helpers save, load and delete three keys per slot index.
 */
using UnityEngine;
using System.Text;

public class ChallengerScript : DeathListener {

	/// <summary>
	/// Indexed by ChallengerInfo.color1 and applied by SetColor to non-skinned renderers with a
	/// _Color property; LoadSavedData picks indexes 0 to 4, matching its five entries.
	/// </summary>
	public static Color[] colorOptions1 = {
		new Color32(65, 64, 52, 255),
		new Color32(207, 117, 0, 255),
		new Color32(25, 122, 122, 255),
		new Color32(58, 103, 58, 255),
		new Color32(185, 185, 185, 255)
	};
	/// <summary>
	/// Indexed by color2 and used for skinned meshes, half-strength tint colors and lens flares.
	/// </summary>
	public static Color[] colorOptions2 = {
		new Color32(88, 86, 73, 255),
		new Color32(255, 150, 80, 255),
		new Color32(145, 226, 226, 255),
		new Color32(152, 171, 130, 255),
		new Color32(240, 240, 240, 255)
	};

	/// <summary>
	/// Raised by SetChallengerInfo when a weapon is requested and consumed once by LateUpdate;
	/// toSet holds the weapon copy it applies.
	/// </summary>
	private bool doSet;
	private SwordDescription toSet;
	private ChallengerInfo challengerInfo;

	/// <summary>
	/// Needs challengerInfo to be set first. For example, initials A, B, C at level 7 give "ABC The
	/// Grim Warden".
	/// </summary>
	public string GetName() {
		StringBuilder name = new StringBuilder();
		name.Append ( challengerInfo.initial1 ).Append(challengerInfo.initial2).Append(challengerInfo.initial3).Append(" ").Append(GetTitle ( challengerInfo.level ));
		return name.ToString();
	}

	public ChallengerInfo GetChallengerInfo() {
		return challengerInfo;
	}

	public void SetChallengerInfo(ChallengerInfo info) {
		SetChallengerInfo(info, true, true, true);
	}

	/// <summary>
	/// Saves to the record's own local_SaveDataIndex slot, so changes made through the setters
	/// below persist only after this call.
	/// </summary>
	public void SaveData() {
		SaveChallengerData(challengerInfo);
	}

	public void SetXpTowardNextLevel(int newXP) {
		challengerInfo.local_xpToNextLevel = newXP;
	}

	public int GetXpTowardNextLevel() {
		return challengerInfo.local_xpToNextLevel;
	}

	public int GetRevenantID() {
		return challengerInfo.local_id;
	}

	public void SetLevel(int level) {
		challengerInfo.level = level;
	}

	public int GetLevel() {
		return challengerInfo.level;
	}

	/// <summary>
	/// Registered only for revenant enemies in SetChallengerInfo; it passes this record's
	/// challengeID to RemoveScoreCap.
	/// </summary>
	public override void OnBeingDead ( RagdollScript being, int swipeType, string name ) {
		PlayerStats.GetPlayerStats().RemoveScoreCap(challengerInfo.challengeID);
	}

	public SwordFollowerScript sword;

	public SkinnedMeshRenderer body;
	public Mesh[] bodyTypes;
	public LensFlare[] flares;
	public GameObject glowingEyes;
	public GameObject hair;

	public bool isRevenantEnemy = false;
	public GameObject healthBarScale;

	//body
	public ChallengerHelmet[] helmets;
	public ChallengerArmorSetComponent[] armorShins;
	public ChallengerArmorSetComponent[] armorThighs;
	public ChallengerArmorSetComponent[] armorForearms;
	public ChallengerArmorSetComponent[] armorShoulders;
	public ChallengerArmorSetComponent[] armorChest;
	public ChallengerArmorSetComponent[] armorBack;

	public SpriteText[] setName;
	public SpriteText[] setLevel;

	/// <summary>
	/// With destroyUnused, helmets, armor, eyes and hair that are not shown are destroyed instead
	/// of hidden. The preview passes false for every flag so all options stay available for later
	/// changes.
	/// </summary>
	public void SetChallengerInfo(ChallengerInfo info, bool setWeapon, bool destroyUnused, bool setTransformName) {

		// Within each slot array, index j is the armor set number that is compared with
		// info.armorType.
		ChallengerArmorSetComponent[][] armor = new ChallengerArmorSetComponent[6][];
		armor[0] = armorBack;
		armor[1] = armorChest;
		armor[2] = armorForearms;
		armor[3] = armorShins;
		armor[4] = armorShoulders;
		armor[5] = armorThighs;

		challengerInfo = info;

		StringBuilder name = new StringBuilder();
		name.Append ( info.initial1 ).Append(info.initial2).Append(info.initial3).Append(" ").Append(GetTitle ( info.level ));
		string nameStr = name.ToString();

		if ( setTransformName ) {
			transform.name = nameStr;
		}
		foreach ( SpriteText label in setName ) {
			label.text = nameStr;
		}
		foreach ( SpriteText label in setLevel ) {
			label.text = "Level " + info.level;
		}

		if ( healthBarScale ) {
			// Width grows by 0.037 per level above 1: level 1 gives 0.5, level 11 gives 0.87 and
			// level 20 gives about 1.2.
			healthBarScale.transform.localScale = new Vector3 ( 0.037f * ( info.level - 1 ) + 0.5f, 1f, 1f );
		}

		if ( setWeapon ) {
			doSet = true;

			GameObject weaponHandlerObj = GameObject.FindGameObjectWithTag( "WeaponHandler" );
			if ( weaponHandlerObj ) {
				WeaponHandler handler = weaponHandlerObj.GetComponent<WeaponHandler>();
				WeaponDescriptor weapon = handler.GetWeaponByID(info.weaponIndex);
				if ( weapon != null && weapon.weapon ) {
					// The code works on an instantiated copy, so the changes below leave the
					// handler's original weapon untouched.
					toSet = Instantiate(weapon.weapon) as SwordDescription;
					toSet.power = null;
					// For revenant enemies, weapon index 9 is fixed at 7.5 damage and animation
					// speed is capped, so a 1.4 modifier becomes 1.1.
					if ( isRevenantEnemy ) {
						if ( weapon.weaponIndex == 9 ) {
							toSet.damage = 7.5f;
						}
						if ( toSet.animSpeedModifier > 1.1f ) {
							toSet.animSpeedModifier = 1.1f;
						}
					}
				}
			}	
		}

		HealthScript health = GetComponent<HealthScript>();
		if ( health ) {
			// Health is 50 plus 5 per level, so level 10 gives 100 before ResetMaxHealth(true) is
			// applied.
			health.health = info.level * 5 + 50;
			health.ResetMaxHealth(true);
			if ( isRevenantEnemy ) {
				health.AddDeathListener(this);
			}
		}

		for ( int i = 0; i < helmets.Length; i++ ) {
			if ( info.helmetType == i ) {
				if ( helmets[i] ) {
					helmets[i].gameObject.SetActiveRecursively(true);
					helmets[i].SetHelmet( info );
				}
			} else {
				if ( destroyUnused ) {
					if ( helmets[i] && helmets[i].gameObject ) {
						Destroy(helmets[i].gameObject);
					}
				} else {
					helmets[i].gameObject.SetActiveRecursively(false);
				}
			}
		}

		//Turn off all the armor at first
		for ( int i = 0; i < armor.Length; i++ ) {
			// Everything is switched off first because the same object can be reconfigured, as the
			// preview is. Without this, pieces from an earlier armor or body choice would stay
			// visible.
			for ( int j = 0; j < armor[i].Length; j++ ) {
				for ( int k = 0; k < armor[i][j].armorPieces.Length; k++ ) {
					ChallengerArmorPiece piece = armor[i][j].armorPieces[k];
					if ( piece.armorPiece ) {
						piece.armorPiece.SetActiveRecursively(false);
					}
				}
			}
		}
		//Turn on only the armor we are supposed to
		for ( int i = 0; i < armor.Length; i++ ) {
			for ( int j = 0; j < armor[i].Length; j++ ) {
				for ( int k = 0; k < armor[i][j].armorPieces.Length; k++ ) {
					ChallengerArmorPiece piece = armor[i][j].armorPieces[k];
					if ( piece.armorPiece ) {
						bool shouldBeOn = false;
						// A piece shows only when it belongs to set armorType and its flag for the
						// current body is true. A bodyType other than 0 or 1 shows nothing.
						switch ( info.bodyType ) {
						case 0:
							shouldBeOn = piece.body0;
							break;
						case 1:
							shouldBeOn = piece.body1;
							break;
						}

						if ( info.armorType == j && shouldBeOn ) {
							piece.armorPiece.SetActiveRecursively(true);
						}

					}
				}
			}
		}
		//Destroy any instances of unused armor
		if ( destroyUnused ) {
			for ( int i = 0; i < armor.Length; i++ ) {
				for ( int j = 0; j < armor[i].Length; j++ ) {
					for ( int k = 0; k < armor[i][j].armorPieces.Length; k++ ) {
						ChallengerArmorPiece piece = armor[i][j].armorPieces[k];
						// Any piece still inactive after the previous pass was not selected.
						if ( piece.armorPiece && !piece.armorPiece.active) {
							Destroy ( piece.armorPiece.gameObject );
						}
					}
				}
			}
		}

		body.sharedMesh = bodyTypes[info.bodyType];

		if ( info.glowingEyes ) {
			glowingEyes.SetActiveRecursively(true);
		} else if ( destroyUnused ){
			Destroy ( glowingEyes );
		} else {
			glowingEyes.SetActiveRecursively(false);
		}

		if ( info.hair ) {
			hair.SetActiveRecursively(true);
		} else if ( destroyUnused ){
			Destroy ( hair );
		} else {
			hair.SetActiveRecursively(false);
		}

		// This runs last so the parts enabled above get tinted too. GetComponentsInChildren skips
		// inactive children by default.
		SetColor(colorOptions1[info.color1], colorOptions2[info.color2]);
	}

	private void SetColor(Color color1, Color color2) {
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		foreach ( Renderer rend in renderers ) {
			if ( rend.material.HasProperty("_Color") ) {
				if ( rend.GetComponent<SkinnedMeshRenderer>() ) {
					rend.material.color = color2;
				} else {
					rend.material.color = color1;
				}
			} else if ( rend.material.HasProperty ( "_TintColor" ) ) {
				// The tint gets color2 at half strength, alpha included, so 240 grey becomes about
				// 0.47 per channel and alpha becomes 0.5.
				rend.material.SetColor( "_TintColor", color2 * 0.5f );
			}
		}
		foreach ( LensFlare flare in flares ) {
			flare.color = color2;
		}
	}

	/// <summary>
	/// Applies the chosen weapon once, then destroys the temporary copy's GameObject.
	/// </summary>
	void LateUpdate() {
		if ( doSet ) {
			doSet = false;
			sword.SetSword( toSet ); 
			if ( toSet ) {
				Destroy ( toSet.gameObject );
			}
		}
	}

	/// <summary>
	/// The level bands are below 2, 2 to 5, 6 to 9, 10 to 14, 15 to 19, and 20 or more. Zero and
	/// negative levels get the first title.
	/// </summary>
	public static string GetTitle ( int level ) {
		if ( level < 2 ) {
			return "The Cryptwalker";
		} else if ( level < 6 ) {
			return "The Risen Blade";
		} else if ( level < 10 ) {
			return "The Grim Warden";
		} else if ( level < 15 ) {
			return "The Doomstrider";
		} else if ( level < 20 ) {
			return "The Destroyer";
		} else {
			return "The Fury Eternal";
		}
	}

	/// <summary>
	/// The packed ulong is stored as a decimal string because PlayerPrefs holds only int, float and
	/// string values.
	/// </summary>
	public static void SaveChallengerData ( ChallengerInfo data ) {
		ulong savedChallenger = LeaderboardTracker.Pack(data);
		PlayerPrefs.SetString( "revenantSaveData" + data.local_SaveDataIndex, savedChallenger.ToString() );
		PlayerPrefs.SetInt( "revenant_xpToLevel" + data.local_SaveDataIndex, data.local_xpToNextLevel );
		PlayerPrefs.SetInt( "revenant_id" + data.local_SaveDataIndex, data.local_id );
	}

	public static void DeleteRevenant ( int idx ) {
		PlayerPrefs.DeleteKey("revenantSaveData" + idx);
		PlayerPrefs.DeleteKey("revenant_xpToLevel" + idx );
		PlayerPrefs.DeleteKey("revenant_id" + idx );
	}

	public static bool HasSaveData ( int idx ) {
		return PlayerPrefs.HasKey( "revenantSaveData" + idx );
	}

	/// <summary>
	/// An empty slot gets random colors 0 to 4, body 0 or 1 and helmet 0 to 2, because the int
	/// Random.Range excludes its upper bound; it also gets "---" initials and level 1.
	/// </summary>
	public static ChallengerInfo LoadSavedData ( int idx ) {
		ChallengerInfo data = new ChallengerInfo();
		if ( PlayerPrefs.HasKey( "revenantSaveData" + idx ) ) {
			ulong savedChallenger = ulong.Parse( PlayerPrefs.GetString( "revenantSaveData" + idx) );
			int size = 0;
			LeaderboardTracker.Unpack(savedChallenger, ref size, ref data);
		} else {
			data.color1 = Random.Range(0, 5);
			data.color2 = Random.Range(0, 5);

			data.initial1 = '-';
			data.initial2 = '-';
			data.initial3 = '-';

			data.level = 1;
			data.bodyType = Random.Range( 0, 2 );
			data.helmetType = Random.Range( 0, 3 );
		}

		data.local_SaveDataIndex = idx;
		data.local_xpToNextLevel = PlayerPrefs.GetInt( "revenant_xpToLevel" + idx, 0 );
		// An unsaved slot gets a random id that is not stored until SaveChallengerData runs, so
		// repeated loads can return different ids.
		data.local_id = PlayerPrefs.GetInt( "revenant_id" + idx, Random.Range( int.MinValue, int.MaxValue ) );

		return data;
	}

	/// <summary>
	/// Only levels 5, 10, 15 and 20 have a message; every other level returns an empty string.
	/// </summary>
	public static string GetUnlock ( int level ) {
		switch ( level ) {
		case 5:
			return "Unlocked: Helmet Feathers";
		case 10:
			return "Unlocked: New Armor Set";
		case 15:
			return "Unlocked: Helmet Tusks";
		case 20:
			return "Unlocked: Glowing Eyes";
		default:
			return string.Empty;
		}
	}
}
