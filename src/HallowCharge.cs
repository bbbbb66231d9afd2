/*
 * Clones itself for 2 seconds and, through ApplyPower, spawns the charge prefab at the owner's
 * parent position and rotation; the charge is also destroyed after 2 seconds.
 */
using UnityEngine;

public class HallowCharge : Power {
	
	public GameObject charge;
	private UpperBodyPhysics owner;

	private void ApplyPower(){
		Destroy(Instantiate(charge, owner.transform.parent.transform.position, owner.transform.parent.transform.rotation), 2.0f);
	}
	
	public override void UsePower(UpperBodyPhysics owner){
		GameObject created = Instantiate(gameObject) as GameObject;
		Destroy(created, 2.0f);
		created.GetComponent<HallowCharge>().owner = owner;
		created.GetComponent<HallowCharge>().ApplyPower();	
	}
}
