/*
 * Runs the end-of-round results screen. BringIn is the entry point: it works out score, kills,
 * waves and XP, decides whether a token (or revenant level) is unlocked, saves progress at once
 * and schedules the first timestamp. Update then steps through stages keyed on
 * Time.realtimeSinceStartup, which keeps counting while game speed is set to zero: blur and status
 * cards, story panel or score counting, XP ring fill, the optional unlock animation, then the done
 * cards waiting for Jump or Escape. Touch or key input skips the current stage. A negative score
 * marks a versus result, which takes its own branch once bringInAt is set.
 */
using UnityEngine;

public class OutroScript : MonoBehaviour {
	
	
	/// <summary>
	/// Counted up from zero during the score stage; DoneAnimatingCards writes the final values.
	/// </summary>
	public SpriteText score;
	public SpriteText kills;
	public UIInteractivePanel[] vignette;
	public UIInteractivePanel[] cards;
	public UIInteractivePanel[] statusCards;
	public UIInteractivePanel[] xpCards;
	public UIInteractivePanel[] doneCards;
	public UIInteractivePanel[] gameCenter;
	public UIInteractivePanel[] challenges;
	
	/// <summary>
	/// Indexed by the kills argument when BringIn gets a negative score; only that entry is enabled
	/// and given text.
	/// </summary>
	public Renderer[] versusMagazines;
	public SpriteText[] versusTexts;
	
	/// <summary>
	/// Each asset is split on newlines, and BringIn picks one random line from each to build a
	/// sentence.
	/// </summary>
	public TextAsset versusComponent1;
	public TextAsset versusComponent3;
	public TextAsset versusComponent4;
	public TextAsset magazine1;
	
	
	/// <summary>
	/// Entry 0 is used when score is -2 and entry 1 otherwise; its replacedName is put into the
	/// versus texts.
	/// </summary>
	public SpawnPointScript[] versusEndSpawns;
	public MeshRenderer[] toActivate;
	public GameObject[] toDeactivate;
	public BlurEffect toBlur;
	public SpriteText status;
	public SpriteText statusDetail;
	public SpriteText wave;
	public SpriteText highscore;
	public SpriteText challengeScore;
	public SpriteText challengeUnlockedText;
	public SpriteText generatedStory;
	public Transform statusStoryPosition;
	public Color[] sideColors;
	/// <summary>
	/// Set when the score-counting stage starts; Update uses it to tell that stage apart from the
	/// earlier ones.
	/// </summary>
	private bool broughtIn = false;
	/// <summary>
	/// Ring mesh whose start and end angles show XP progress toward the next token.
	/// </summary>
	public BuildCircleMesh xp;
	public XPTokensChangeIcon xpTokensIcon;
	public UIInteractivePanel[] travelToPlaneOfBlades;
	public Animation unlockedToken;
	
	public GameObject retryButton;
	public GameObject continueButton;
	
	public UIInteractivePanel[] swordSelect;
	
	public UIInteractivePanel twitterButton;
	public UIInteractivePanel generatedStoryPanel;
	public UIInteractivePanel continueFromTwitterButton;
	public UIInteractivePanel twitterFadeCard;
	
	public TextAsset twitterComponent1;
	public TextAsset twitterComponent2;
	public TextAsset twitterComponent3;
	
	/// <summary>
	/// When set, XP and unlocks come from the player's ChallengerScript level instead of the
	/// PlayerPrefs token count.
	/// </summary>
	public bool revenantMode = false;
	
	public ChallengerPreviewCard challengerOutro;
	
	/// <summary>
	/// In revenant mode curXP stays 0 until SetRevenantData reads the challenger's own progress.
	/// </summary>
	void Start() {
		if (revenantMode) {
			curXP = 0f;
		} else {
			curXP = (float) PlayerPrefs.GetInt("xpToNextToken", 0);
		}
	}
	
	
	/// <summary>
	/// The XP needed grows by 10% per level: level 0 needs 800000, level 2 needs 800000 * 1.21 =
	/// 968000.
	/// </summary>
	private void SetRevenantData() {
		revenantData = GameObject.FindGameObjectWithTag("Player").GetComponent<ChallengerScript>();
		xpPerToken = 800000 * Mathf.Pow(1.1f, revenantData.GetLevel());
		curXP = revenantData.GetXpTowardNextLevel();
	}
	
	
	
	void Update () {
		// The revenantData check limits this to a single lookup, made only once the game reports
		// it has started.
		if (revenantMode && !revenantData && TimeSlowManager.GetTimeSlowManager().HasGameStarted()) {
			SetRevenantData();
		}
		// These fire half a second after QuitMission or RestartMission dismissed the panels.
		if (Time.realtimeSinceStartup > mainMenuAt) {
			MainMenuNow();
		}
		if (Time.realtimeSinceStartup > retryAt) {
			RetryNow();
		}
		// Versus results use this branch once bringInAt is set. Game speed is forced to zero each
		// frame, the continue animations play, and after one more second Jump reloads the current
		// level.
		if (versus && bringInAt != Mathf.Infinity) {
			if (Time.realtimeSinceStartup > bringInAt) {
				TimeSlowManager.GetTimeSlowManager().UnLock();
				TimeSlowManager.GetTimeSlowManager().SetSpeed(0f);
				TimeSlowManager.GetTimeSlowManager().Lock();
				foreach (AnimateInRealTime s in versusContinue) {
					s.play = true;
				}
				if (Time.realtimeSinceStartup > bringInAt + 1f && Input.GetButtonDown("Jump")) {
					Application.LoadLevel(Application.loadedLevelName);
				}
			}
		} else {
			// Once done with an unlock, the token's tint alpha pulses after 1.5 s: (sin + 1) runs
			// from 0 to 2, so alpha runs from 0.5 to 1.0.
			if (done && didUnlockToken) {
				float animTime = Time.realtimeSinceStartup - doneAt;
				unlockedToken.Stop();
				if (animTime > 1.5f) {
					float alpha = 0.5f + 0.25f * (Mathf.Sin(Time.realtimeSinceStartup * 3) + 1);
					Color c = unlockedToken.gameObject.renderer.material.GetColor("_TintColor");
					c.a = alpha;
					unlockedToken.gameObject.renderer.material.SetColor("_TintColor", c);
				}
			}
			// Within 3 s of blurAt, any touch or key moves blurAt to now, so the blur stage
			// further down fires in this same frame.
			if (blurAt != Mathf.Infinity && blurAt - Time.realtimeSinceStartup < 3) {
				bool anyKey = Input.touchCount > 0 || Input.anyKeyDown;
				if (anyKey) {
					blurAt = Time.realtimeSinceStartup;
				}
			}
			// One second after Done, the first input dismisses the travel panels once.
			if (done && didUnlockToken && Time.realtimeSinceStartup - completelyDoneAt > 1f && !didDismissUnlock && (Input.touchCount > 0 || Input.anyKeyDown)) {
				didDismissUnlock = true;
				foreach (UIInteractivePanel g in travelToPlaneOfBlades) {
					g.Dismiss();
				}
			}
			
			// Unlock stage, entered after DoneUnlock reset doneAt. Each animation state's
			// normalizedTime is driven from elapsed seconds. Done is called after 1 s, which ends
			// this branch, so the ring grows only for about a second: at 0.5 s the width is 257.5
			// and the inner radius 114.47.
			if (doneDidUnlockToken && !done) {
				if (didUnlockToken) {
					foreach (UIInteractivePanel g in travelToPlaneOfBlades) {
						g.BringIn();
					}
					
					
					if ( revenantMode && challengerOutro != null ) {
						if ( challengeUnlockedText != null ) {
							challengeUnlockedText.Text = ChallengerScript.GetUnlock(revenantData.GetLevel());
						}
						challengerOutro.SetData( revenantData.GetChallengerInfo(), true );
					}
				}
				unlockedToken.Play();
				float animTime = Time.realtimeSinceStartup - doneAt;
				if (animTime > 1f) {
					Done();
				}
				foreach (AnimationState a in unlockedToken) {
					a.normalizedTime = animTime;
				}
				if (xpTokensIcon != null) {
					xpTokensIcon.checkTokens = true;
				}
				if (animTime < 5f) {
					xp.fullCircle = true;
					xp.startAngle = 0;
					xp.endAngle = 360;
					xp.circleWidth = 7.5f + animTime * 500;
					xp.innerRadius = 14.47f + animTime * 200;
					xp.ForceRefreshMesh();
				}
			} else if (doneAnimatingScore && !done && !doneDidUnlockToken) {
				
				bool anyKey = Input.touchCount > 0 || Input.anyKeyDown;
				if (anyKey) {
					if (didUnlockToken) {
						DoneUnlock();
					} else {
						Done();
					}
					return;
				} else if (Time.realtimeSinceStartup >= doneAt) {
					
					if (didUnlockToken) {
						DoneUnlock();
					} else {
						Done();
					}
					return;
				} else {
					// doneAt is two seconds ahead with timeToFillScores of 1, so fraction starts
					// near -1. It reaches 0 after one second and 1 at doneAt. The ring holds at
					// curXP while fraction is negative.
					float fraction = Mathf.Min(1f, 1f - (doneAt - Time.realtimeSinceStartup) / timeToFillScores);
					
					if (maxTokensReached) {
						xp.fullCircle = true;
					} else {
						float totalAdded = fraction < 0 ? curXP : fraction * addedXP + curXP;
						// The angle is 170 at no XP and 10 at a full token. For example, 400000 of
						// 800000 gives 90, an arc from 90 to 270.
						float angle = Mathf.Max(0f, (170f - (totalAdded / xpPerToken) * 160));
						xp.startAngle = angle;
						xp.endAngle = 360 - angle;
					}
					
					// The width pulse peaks by useMax, which is addedXP / 2000 kept between 3 and
					// 50, and is capped at 70% of it. For 20000 XP, useMax is 10 and the bump is
					// at most 7 before settling back to 7.5.
					float useMax = Mathf.Clamp(addedXP / 2000, 3f, 50f);
					xp.circleWidth = 7.5f + (fraction < 0 ? 0f : Mathf.Min(Mathf.Sin(fraction * Mathf.PI) * useMax, useMax * 0.7f));
					xp.ForceRefreshMesh();
				}
				
				
			} else if (broughtIn && !doneAnimatingScore) {
				bool anyKey = Input.touchCount > 0 || Input.anyKeyDown;
				if (anyKey) {
					DoneAnimatingCards();
					return;
				} else if (Time.realtimeSinceStartup >= doneScoreAt) {
					DoneAnimatingCards();
					return;
				} else {
					float fraction = Mathf.Min(1f, 1f - (doneScoreAt - Time.realtimeSinceStartup) / timeToFillScores);
					score.Text = ((int) (fraction * totScore)).ToString("n0");
					kills.Text = ((int) (fraction * totKills)).ToString("n0");
					
					// The wave shown leads the fraction by one and is capped: for 10 waves at
					// fraction 0.5 it shows 6.
					wave.Text = ((int) Mathf.Min( fraction * totWaves + 1, totWaves)).ToString("n0");
				}
			}
			// Fires once, because blurAt is reset to Infinity. With a generated story, its panels
			// appear and bringInAt waits for ContinueFromTwitter. Otherwise the score stage is
			// scheduled 1.5 s later.
			if (Time.realtimeSinceStartup > blurAt) {
					if (createRandomStory) {
						continueFromTwitterButton.BringIn();
						generatedStoryPanel.BringIn();
						if (TwitterIOSNative.IsTwitterAvailable()) {
							twitterButton.BringIn();
						}
					} else {
						bringInAt = Time.realtimeSinceStartup + 1.5f;
					}
				blurAt = Mathf.Infinity;
				if (toBlur != null) {
					toBlur.SetEnabled(true);
				}
				foreach (UIInteractivePanel p in statusCards) {
					p.BringIn();
				}
				foreach (Renderer p in versusMagazines) {
					if (p != null) {
						AnimateInRealTime at = p.GetComponent<AnimateInRealTime>();
						if (at != null) {
							at.play = true;
						}
					}
				}
				foreach (SpriteText p in versusTexts) {
					if (p != null) {
						AnimateInRealTime at = p.GetComponent<AnimateInRealTime>();
						if (at != null) {
							at.play = true;
						}
					}
				}
			} else if (Time.realtimeSinceStartup > bringInAt) {
				TimeSlowManager.GetTimeSlowManager().UnLock();
				TimeSlowManager.GetTimeSlowManager().SetSpeed(0f);
				TimeSlowManager.GetTimeSlowManager().Lock();
				
				timeToFillScores = Mathf.Clamp(totKills / 10f, 1f, 2f);
				doneScoreAt = Time.realtimeSinceStartup + timeToFillScores;
				broughtIn = true;
				bringInAt = Mathf.Infinity;
				foreach (UIInteractivePanel p in statusCards) {
					p.Dismiss();
				}
				if (TimeSlowManager.GetTimeSlowManager().GetLevelType() == TimeSlowManager.SURIVIVAL_MODE) {
					foreach (UIInteractivePanel p in cards) {
						p.BringIn();
					}
				}
			} else if (done) {
				if (Input.GetButtonDown("Jump")) {
					RestartMission();
				} else if (Input.GetKeyDown(KeyCode.Escape)) {
					QuitMission();
				}
			} else if (Time.realtimeSinceStartup > continueAt) {
			
				continueAt = Mathf.Infinity;
				if (retry) {
					PlayerPrefs.SetString("toLoad", Application.loadedLevelName);
					Application.LoadLevel("loadingscene");
				} else {
					PlayerPrefs.SetString("toLoad", "startscreen 1");
					Application.LoadLevel("loadingscene");
				}
			}
		}
	}
	
	public void OpenLeaderboards() {
		GameCenterPlugin.ShowGameCenter(0);
	}
	
	public void OpenSendChallenges() {
		GameCenterPlugin.ShowGameCenter(3);
	}
	
	public void OpenChallenges() {
		GameCenterPlugin.ShowGameCenter(2);
	}
	
	/// <summary>
	/// Starts the unlock stage with elapsed time from zero. totXP was capped at xpPerToken, so the
	/// ring is set to angle 10, nearly closed.
	/// </summary>
	private void DoneUnlock() {
		doneDidUnlockToken = true;
		doneAt = Time.realtimeSinceStartup;
		if (maxTokensReached) {
			xp.fullCircle = true;
		} else {
			float angle = (170f - (totXP / xpPerToken) * 160);
			xp.startAngle = angle;
			xp.endAngle = 360 - angle;
		}
		xp.circleWidth = 7.5f;
		xp.ForceRefreshMesh();
	}
	
	/// <summary>
	/// Sets the ring to its final arc, marks done, and stamps completelyDoneAt, which delays
	/// dismissal of the unlock panels by a second.
	/// </summary>
	private void Done() {
		if (maxTokensReached) {
			xp.fullCircle = true;
		} else {
			float angle = (170f - (totXP / xpPerToken) * 160);
			xp.startAngle = angle;
			xp.endAngle = 360 - angle;
		}
		xp.circleWidth = 7.5f;
		
		
		done = true;
		completelyDoneAt = Time.realtimeSinceStartup;
		xp.ForceRefreshMesh();
	
		if ( TimeSlowManager.GetTimeSlowManager().GetLevelType() == TimeSlowManager.SURIVIVAL_MODE && !Social.localUser.authenticated && Application.isEditor) {
		}
		
		foreach (UIInteractivePanel p in doneCards) {
			p.BringIn();
		}
	}
	
	/// <summary>
	/// Snaps the counters to their totals and starts the XP fill stage with a 2 s window, the first
	/// second holding the ring still.
	/// </summary>
	private void DoneAnimatingCards() {
		score.Text = totScore.ToString("n0");
		kills.Text = totKills.ToString("n0");
		wave.Text = totWaves.ToString("n0");
		doneAnimatingScore = true;
		timeToFillScores = 1f;
		doneAt = Time.realtimeSinceStartup + timeToFillScores + 1f;
		foreach (UIInteractivePanel p in xpCards) {
			p.BringIn();
		}
	}
	
	/// <summary>
	/// As in the other scene changes, the target scene name goes through the PlayerPrefs key toLoad
	/// before loadingscene is loaded.
	/// </summary>
	public void GoToSwordSphere() {
		if (TimeSlowManager.GetTimeSlowManager().GetLevelType() == TimeSlowManager.MISSION_LEVEL) {
			PlayerPrefs.SetInt("toSwordSphereFromMission", 1);
		}
		PlayerPrefs.SetString("toLoad", "sword_sphere");
		Application.LoadLevel("loadingscene");
	}
	
	public void OpenTwitter() {
		// The story text with its hashtag is stored in PlayerPrefs before the posting panel opens.
		PlayerPrefs.SetString("twitterText", generatedStoryString + " #godofblades");
		TwitterIOSNative.OpenTwitterPanel();
	}
	
	/// <summary>
	/// Moving bringInAt to now lets the next Update enter the score-counting stage.
	/// </summary>
	public void ContinueFromTwitter() {
		bringInAt = Time.realtimeSinceStartup;
		twitterButton.Dismiss();
		continueFromTwitterButton.Dismiss();
		generatedStoryPanel.Dismiss();
		twitterFadeCard.Dismiss();
	}
	
	/// <summary>
	/// Timestamps on the realtimeSinceStartup clock; Infinity means not scheduled, because the
	/// greater-than checks never pass.
	/// </summary>
	private float bringInAt = Mathf.Infinity;
	private float blurAt = Mathf.Infinity;
	private float continueAt = Mathf.Infinity;
	
	private float mainMenuAt =  Mathf.Infinity;
	private float retryAt =  Mathf.Infinity;
	
	/// <summary>
	/// Kept at 1 when no Player-tagged object is found.
	/// </summary>
	private int totWaves = 1;
	
	private bool doneAnimatingScore = false;
	private bool done = false;
	private float doneScoreAt;
	private float doneAt;
	
	private float completelyDoneAt = Mathf.Infinity;
	
	private bool retry = false;
	private float curScore;
	private float totScore;
	private float curKills;
	private float totKills;
	
	private float timeToFillScores;
	
	/// <summary>
	/// curXP is progress before this round, addedXP what the ring animates as gained, and totXP
	/// their sum capped at xpPerToken.
	/// </summary>
	private float curXP;
	private float totXP;
	private float addedXP;
	private bool didUnlockToken = false;
	private bool doneDidUnlockToken = false;
	private float xpPerToken = 800000;
	
	private bool maxTokensReached = false;
	
	public AnimateInRealTime[] versusContinue;
	private bool versus = false;
	private bool didSucceed = false;
	
	/// <summary>
	/// At the token limit (revenant level 20, or numTokens reaching GetNumUnlockable), XP is zeroed
	/// and the ring shows full. Example: curXP 700000 plus 150000 against 800000 caps totXP at
	/// 800000 and sets addedXP to 100000. It unlocks a token and saves progress as 0, so the extra
	/// 50000 is not carried over.
	/// </summary>
	public void BringIn(bool succeeded, float score, float kills, float xp) {
		
		WeaponHandler weaponHandler = FindObjectOfType(typeof(WeaponHandler)) as WeaponHandler;
		
		if (revenantMode) {
			if ( !revenantData ) {
				SetRevenantData();
			}
			
			challengerOutro.SetData( revenantData.GetChallengerInfo(), true );
			
			if ( revenantData.GetLevel() >= 20 ) {
				xp = 0;
				maxTokensReached = true;
			}
		} else {
			if (weaponHandler.GetNumUnlockable() <= PlayerPrefs.GetInt("numTokens", 0)) {
				xp = 0;
				maxTokensReached = true;
			}
		}
		
		TimeSlowManager.GetTimeSlowManager().EndGame();
		
		// On mission levels the continue button is always shown instead of retry, whatever
		// succeeded says.
		bool didSucceed = succeeded || TimeSlowManager.GetTimeSlowManager().GetLevelType() == TimeSlowManager.MISSION_LEVEL;
		continueButton.SetActiveRecursively(didSucceed);
		retryButton.SetActiveRecursively(!didSucceed);
		
		totScore = score;
		totKills = kills;
		
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player != null) {
			totWaves = player.GetComponent<PlayerStats>().GetLastWaveCompleted();
		}
		
		addedXP = xp;
		totXP = curXP + addedXP;
		if (totXP >= xpPerToken) {
			totXP = Mathf.Min(xpPerToken, totXP);
			
			didUnlockToken = true;
			addedXP = totXP - curXP;
			if (revenantMode) {
				revenantData.SetLevel(revenantData.GetLevel() + 1);
			} else {
				int numTokens = PlayerPrefs.GetInt("numTokens", 0);
				if (numTokens + 1 <= weaponHandler.GetNumUnlockable()) {
					PlayerPrefs.SetInt("numTokens", numTokens + 1);
				}
			}
		}
		
		if (revenantMode) {
			revenantData.SetXpTowardNextLevel(didUnlockToken ? 0 : (int) totXP);
			revenantData.SaveData();
		} else {
			PlayerPrefs.SetInt("xpToNextToken", didUnlockToken ? 0 : (int) totXP);
		}
		foreach (GameObject p in toDeactivate) {
			p.SetActiveRecursively(false);
		}
		
		// The blur stage starts immediately if SkipBlur was called, otherwise after 2 s on success
		// or 5 s on failure.
		blurAt = Time.realtimeSinceStartup + (skipBlur ? 0 : succeeded ? 2 : 5);
		
		foreach (UIInteractivePanel p in vignette) {
			p.BringIn();
		}
		if (GetComponent<UIInteractivePanel>() != null) {
			GetComponent<UIInteractivePanel>().BringIn();
		}
		foreach (MeshRenderer p in toActivate) {
			p.enabled = true;
		}
		if (succeeded) {
			PlayerPrefs.SetInt("currentMission", PlayerPrefs.GetInt("currentMission") + 1);
			status.SetCharacterSize(0.9f);
			status.Text = "Chapter complete";
		} else if (score < 0) {
			string[] vc1 = versusComponent1.text.Split("\n"[0]);
			string[] vc3 = versusComponent3.text.Split("\n"[0]);
			string[] vc4 = versusComponent4.text.Split("\n"[0]);
			string[] magazineLines = magazine1.text.Split("\n"[0]);
			
			status.Text = "Slayer " + (-score) + " wins!";
			
			string replaceN = versusEndSpawns[score == -2 ? 0 : 1].replacedName;
			
			versusMagazines[(int) kills].enabled = true;
			versusTexts[(int) kills].renderer.enabled = true;
			versusTexts[(int) kills].Text = magazineLines[(int) (Random.value * magazineLines.Length)] + " " + replaceN;
			
			
			statusDetail.Text = "''" + vc1[(int) (Random.value * vc1.Length)] + " " + replaceN + " " + vc3[(int) (Random.value * vc3.Length)] + " " + vc4[(int) (Random.value * vc4.Length)] + "''";
			
			versus = true;
		} else {
			// Titles by kill count, for example 100 kills gives "A Thunderous Rampage" (over 75,
			// not over 125).
			if (totKills > 200) {
				status.Text = "An Immortal Fury";
			} else if (totKills > 125) {
				status.Text = "A Relentless Assault";
			} else if (totKills > 75) {
				status.Text = "A Thunderous Rampage";
			} else if (totKills > 25) {
				status.Text = "A Fearless Charge";
			} else {
				status.Text = "A Fierce Gambit";
			}
			challengeScore.Text = totScore.ToString("n0");
			if (TimeSlowManager.GetTimeSlowManager().GetLevelType() == TimeSlowManager.SURIVIVAL_MODE) {
				SetSurvivalModeScript mode = FindObjectOfType(typeof(SetSurvivalModeScript)) as SetSurvivalModeScript;
					// A story is built only if at least one voidchosen was killed. It moves the
					// status text and joins random lines with the last killed name and the
					// challenger name.
					if (mode.numVoidchosenKilled > 0) {
					
						twitterFadeCard.BringIn();
						createRandomStory = true;
						status.transform.position = statusStoryPosition.position;
						status.transform.rotation = statusStoryPosition.rotation;
	
						
						string[] tc1 = twitterComponent1.text.Split("\n"[0]);
						string[] tc2 = twitterComponent2.text.Split("\n"[0]);
						string[] tc3 = twitterComponent3.text.Split("\n"[0]);
						
						string chal = PlayerPrefs.HasKey("bWhisperingLady") ? " The Whispering Lady" : " The Nameless King";
						if (revenantMode) {
							chal = " " + revenantData.GetName() + " ";
						}
						generatedStoryString = tc1[(int) (Random.value * tc1.Length)]
						+ ", " + mode.lastKilledVoidChosen
						+ " " + tc2[(int) (Random.value * tc2.Length)]
						+ chal
						+ tc3[(int) (Random.value * tc3.Length)];
						generatedStory.Text = generatedStoryString + ".";
					}
					// The stored high score defaults to -1, so a first score of 0 or more is
					// saved; it is read back with default 0 for display. Both steps run only in
					// survival mode.
					int highScore = JCloudData.GetIntMax( revenantMode ? "revenantHighScore" : "eternalHighScore", -1);
					if (totScore > highScore) {
						JCloudData.SetInt( revenantMode ? "revenantHighScore" : "eternalHighScore", (int) totScore );
					}
					highscore.Text = JCloudData.GetIntMax( revenantMode ? "revenantHighScore" : "eternalHighScore", 0).ToString("n0");
				}
		}
	}
	/// <summary>
	/// Panels are dismissed now, and Update loads the main menu once mainMenuAt passes.
	/// </summary>
	public void QuitMission() {
		Dismiss();
		mainMenuAt = Time.realtimeSinceStartup + 0.5f;
	}
	
	public void MainMenuNow() {
		PlayerPrefs.SetString("toLoad", "startscreen 1");
		Application.LoadLevel("loadingscene");
	}
	
	public void RetryNow() {
		PlayerPrefs.SetString("toLoad", Application.loadedLevelName);
		Application.LoadLevel("loadingscene");
	}
	
	/// <summary>
	/// Panels are dismissed now, and Update reloads this level once retryAt passes.
	/// </summary>
	public void RestartMission() {
		Dismiss();
		retryAt = Time.realtimeSinceStartup + 0.5f;
	}
	
	/// <summary>
	/// Brings in or dismisses every results group; statusCards and the story panels are left as
	/// they are.
	/// </summary>
	private void ToggleShow(bool show) {
		
			foreach (UIInteractivePanel p in gameCenter) {
				if (show) {
					p.BringIn();
				} else {
					p.Dismiss();
				}
			}
		
		foreach (UIInteractivePanel p in vignette) {
			if (show) {
				p.BringIn();
			} else {
				p.Dismiss();
			}
		}
		if (GetComponent<UIInteractivePanel>() != null) {
			if (show) {
				GetComponent<UIInteractivePanel>().BringIn();
			} else {
				GetComponent<UIInteractivePanel>().Dismiss();
			}
		}
		foreach (MeshRenderer p in toActivate) {
			p.enabled = show;
		}
		foreach (UIInteractivePanel p in cards) {
			if (show) {
				p.BringIn();
			} else {
				p.Dismiss();
			}
		}
		foreach (UIInteractivePanel p in doneCards) {
			if (show) {
				p.BringIn();
			} else {
				p.Dismiss();
			}
		}
		foreach (UIInteractivePanel p in xpCards) {
			if (show) {
				p.BringIn();
			} else {
				p.Dismiss();
			}
		}
		if (TimeSlowManager.GetTimeSlowManager().GetLevelType() == TimeSlowManager.SURIVIVAL_MODE && Social.localUser.authenticated) {
		}
	}
	
	public void Show() {
		ToggleShow(true);
	}
	
	public void Dismiss() {
		ToggleShow(false);
	}
	
	private bool didDismissUnlock = false;
	
	/// <summary>
	/// Survival mode loads the eternal scene; other modes return to the mission book.
	/// </summary>
	public void BackFromSwordSelect() {
		TimeSlowManager.GetTimeSlowManager().EndGame();
		foreach (UIInteractivePanel p in swordSelect) {
			p.Dismiss();
		}
		if (TimeSlowManager.GetTimeSlowManager().GetLevelType() == TimeSlowManager.SURIVIVAL_MODE) {
			PlayerPrefs.SetString("toLoad", "eternal");
			Application.LoadLevel("loadingscene");
		} else {
			DismissAndShowBook();
		}
		
	}
	
	/// <summary>
	/// Passes the active mission's book to the MapDetails-tagged object and selects it.
	/// </summary>
	public void DismissAndShowBook() {
		Dismiss();
		MissionScript mission = FindObjectOfType( typeof(MissionScript) ) as MissionScript;
		GameObject.FindGameObjectWithTag("MapDetails").GetComponent<MapDetail>().SetBook(mission.book);
		GameObject.FindGameObjectWithTag("MapDetails").GetComponent<MapDetail>().Select();
	}
	
	/// <summary>
	/// Read only in BringIn, so SkipBlur has to be called before it.
	/// </summary>
	private bool skipBlur = false;
	public void SkipBlur() {
		skipBlur = true;
	}
	
	/// <summary>
	/// Set by BringIn; the blur stage uses it to choose between showing the story and scheduling
	/// bringInAt.
	/// </summary>
	private bool createRandomStory = false;
	
	private string generatedStoryString;
	
	private ChallengerScript revenantData;
}
