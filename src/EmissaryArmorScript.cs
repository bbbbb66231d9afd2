using UnityEngine;

public class EmissaryArmorScript : MonoBehaviour
{
	
	
	public Rigidbody[] armorPieces;
	//how long armor takes to come back
	public float regenerateTime;
	
	//how much time decreases for each break
	public float diminish;
	
	private bool[] transformsSet;
	private Vector3[] startPositions;
	private Quaternion[] startRotations;
	private Transform[] parents;
	//timer for how long until regenerate
	private float[] returnTimes;
	
	//time to regenerate each armor, don't modify
	private float[] regenTimes;
	
	private HealthScript health;

	/// <summary>
	/// Not read anywhere in this class.
	/// </summary>
	private float lastHealth = -1;

	void Start()
	{
		health = GetComponent<HealthScript>();
		returnTimes = new float[armorPieces.Length];
		regenTimes = new float[armorPieces.Length];
		startPositions = new Vector3[armorPieces.Length];
		startRotations = new Quaternion[armorPieces.Length];
		transformsSet = new bool[armorPieces.Length];
		parents = new Transform[armorPieces.Length];
		
		for (int i = 0; i < armorPieces.Length; i++)
		{
			transformsSet[i] = false;
			parents[i] = armorPieces[i].transform.parent;

			//detach armor pieces from emissary and move them way off screen.  they'll stay there
			// until enough damage breaks them off.
			armorPieces[i].transform.parent = null;
			// A point about 30 units out, shifted 10 to the left and forced to negative z.
			Vector3 far = Random.onUnitSphere * 30 + Vector3.left * 10;
			far.z = -Mathf.Abs(far.z);
			// Pieces are parked relative to the player when one exists, else relative to the
			// origin.
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			if (player)
			{
				armorPieces[i].transform.position = player.transform.position;
			}
			armorPieces[i].transform.position += far;
			// First return takes 3 to 4.5 seconds.
			float rand = Random.Range(3f,4.5f);
			returnTimes[i] = rand;
			regenTimes[i] = rand;
		}
	}

	void FixedUpdate()
	{
		
		// Pieces broken rises with damage; with 4 pieces at 60% health, (1-0.6)*4 truncates to 1.
		int broken = (int)((1 - health.GetHealthPercentage()) * armorPieces.Length);
		
		for (int i = 0; i < armorPieces.Length; i++)
		{
			//if this armor piece is "broken"
			if (i < broken)
			{
				//make it "fall off" and start countdown to return
				armorPieces[i].isKinematic = false;
				armorPieces[i].transform.parent = null;
				// Restarts a finished timer; each restart makes the next one longer by diminish,
				// or shorter if diminish is negative.
				if (returnTimes[i] <= 0)
				{
					returnTimes[i] = regenerateTime;
					regenTimes[i] = regenerateTime;
					// regenerateTime is shared, so the change affects all pieces.
					regenerateTime += diminish;
				}
			}
			
			//if this piece is not attached to emissary
			if (armorPieces[i].transform.parent == null)
			{
				
				float regenTime = regenTimes[i];
				
				//countdown to return
				returnTimes[i] -= Time.deltaTime;
				
				//if time is up, snap back into place and reset transform set.
				if (returnTimes[i] <= 0 && transformsSet[i])
				{
					armorPieces[i].isKinematic = true;
					transformsSet[i] = false;
					//regerate emissary's health by required amount
					health.AddHealth(1f / armorPieces.Length * health.GetMaxHealth());
					
					//restick pieces back onto emissary
					armorPieces[i].transform.parent = parents[i];
					armorPieces[i].transform.localPosition = Vector3.zero;
					armorPieces[i].transform.localRotation = Quaternion.identity;
				}
				//else if already passed halfway point, lerp the armor back towards emissary.
				//when time runs out, they will snap into place.
				else if (returnTimes[i] <= regenTime / 2)
				{
					armorPieces[i].isKinematic = true;
					armorPieces[i].transform.parent = null;
					if (!transformsSet[i])
					{
						transformsSet[i] = true;
						// Start pose is captured once, at the first frame past halfway.
						startPositions[i] = armorPieces[i].position;
						startRotations[i] = armorPieces[i].rotation;
					}
					
					// The factor runs 0 at halfway to 1 at zero; at a quarter of regenTime left it
					// is 0.5.
					armorPieces[i].MovePosition(Vector3.Slerp(startPositions[i], parents[i].position, 1 - returnTimes[i] / regenTime * 2));
					armorPieces[i].MoveRotation(Quaternion.Slerp(startRotations[i], parents[i].rotation, 1 - returnTimes[i] / regenTime * 2));
				}
				else
				{
					//before halfway, leave them loose.
					armorPieces[i].transform.parent = null;
					armorPieces[i].isKinematic = false;
				}
			}
		}
	}

}
