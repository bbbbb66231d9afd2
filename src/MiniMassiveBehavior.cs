using UnityEngine;

/// <summary>
/// Statue that slides right at `speed` and plays its steam strikers while moving. It stops when it
/// comes up against the next statue in `collideWith`.
/// </summary>
public class MiniMassiveBehavior : MonoBehaviour {

	public float speed = 0.0f; 
	
	public MovementScript player = null;
	
	//How many statues are activated?
	private int currentCol = 0;
	
	//One below the statue that should activate us next
	public MiniMassiveBehavior[] collideWith;
	//The things that shoot steam
	public TextureAtlasAnimation[] strikers;
	public WizardTowerBreakScript[] towers;
	
	public TextureAtlasAnimation explode;
	
	/// <summary>
	/// Any trigger contact plays the explosion. It does not check what entered.
	/// </summary>
	void OnTriggerEnter(Collider trigger){
		if (explode)
			explode.PlayOnce();
	}
	
	void Update () {	
		bool shouldStop = false;
		
		// Starts at currentCol so statues already passed are not checked again.
		for (int i = currentCol; i < collideWith.Length; i++) {
			MiniMassiveBehavior check = collideWith[i];
			// A statue more than 10 units behind us (to our left) blocks us.
			if (check.transform.position.x - transform.position.x < -10.0f) {
				
				//Wait for the player to be far enough past it before looking at the next one.
				if (player){
					// Once the player is more than 80 units past the blocking statue, move on to
					// the next one. The next statue is first checked on the following frame.
					if (player.transform.position.x - check.transform.position.x > 80.0f)
					{
						currentCol++;
						break;
					}
				}
				
				shouldStop = true;
				break;
			}
			
		}
		
		// With an empty `collideWith` the strikers are never touched and speed keeps its Inspector
		// value.
		if(collideWith.Length > 0){
			// Also stops after every entry has been passed, so the last statue stays still.
			if (shouldStop || currentCol >= collideWith.Length)
			{
				//Stop gas
				foreach (TextureAtlasAnimation gas in strikers){
					if (gas){
						// The striker's parent animation and the striker itself are toggled
						// opposite ways. Stop plays one, start plays the other.
						gas.renderer.transform.parent.GetComponent<TextureAtlasAnimation>().Stop();
						gas.PlayOnce(true);
						
						speed = 0.0f;
					}
				}
				
				// The statue we are waiting on mirrors our steam state. Its speed is not changed
				// here.
				if (currentCol < collideWith.Length){
					//We're not at last so check for it
					foreach (TextureAtlasAnimation gas in collideWith[currentCol].strikers){
						if (gas){
							gas.renderer.transform.parent.GetComponent<TextureAtlasAnimation>().Stop();
							gas.PlayOnce(true);
							speed = 0.0f;
						}
					}
				}
			} else {
				//Start gas
				foreach (TextureAtlasAnimation gas in strikers){
					if (gas){
						gas.renderer.transform.parent.GetComponent<TextureAtlasAnimation>().PlayOnce();
						gas.Stop();
						speed = 9.0f;
					}
				}
				
				if (currentCol < collideWith.Length){
					//We're not at last so check for it
					foreach (TextureAtlasAnimation gas in collideWith[currentCol].strikers){
						if (gas){
							gas.renderer.transform.parent.GetComponent<TextureAtlasAnimation>().PlayOnce();
							gas.Stop();
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Movement is scaled by the distance to the first unbroken tower in `towers`.
	/// </summary>
	void FixedUpdate(){
		
		//Check towers
		
		WizardTowerBreakScript wizardTower = null;
		
		for (int i = 0; i < towers.Length; i++)
		{	
			if (!towers[i].Broken())
			{
				wizardTower = towers[i];
				break;
			}
		}
		
		
		float towerMul = 1.0f;
		
		if (wizardTower){
			// Worked distances: 60 gives 1.0; 40 gives 0.4; 20 gives 0. The factor jumps from 0.5
			// to 1.0 at 50 units.
			towerMul = Mathf.Max(0.0f, wizardTower.transform.position.x - transform.position.x);
			
			if (towerMul > 50.0f)
			{
				towerMul = 1.0f;
			}else if (towerMul < 30.0f)
			{
				towerMul = 0.0f;
			}
			else
			{
				towerMul = towerMul / 100.0f;
			}
		}
		
		//Move to the right
		transform.Translate(Vector3.right * (speed * towerMul) * Time.deltaTime);
	}
}
