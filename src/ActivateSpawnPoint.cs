/*
 * Each frame until triggered, this keeps the linked spawn point suppressed. Once any listed mover
 * passes this object's x position, it calls Continue once and stops checking.
 */
using UnityEngine;

public class ActivateSpawnPoint : MonoBehaviour {
	public SpawnPointScript toSuppress;
	public MovementScript[] toCheck;

	private bool activated = false;
	
	// Update is called once per frame
	void Update () {
		if(!activated) {

            for(int i = 0; i < toCheck.Length; i++) {
				if(toCheck[i]) {
					if(toCheck[i].transform.position.x > transform.position.x) {
						activated = true;
						break;
					}
				}
			}
			if(activated) {
				toSuppress.Continue();
			}
			else {
				toSuppress.Suppress();
			}
		}
	}
}
