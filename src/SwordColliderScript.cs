/*
 * Passes trigger contacts from a sword on to that sword's owner, which damages this object's
 * parent. OnTriggerStay repeats the check every physics step, and the owner ignores repeat hits
 * within one swipe.
 */
using UnityEngine;

public class SwordColliderScript : MonoBehaviour {
  void OnTriggerEnter(Collider other) {
    HealthScript healthScript = transform.parent.GetComponent<HealthScript>();
    MovementScript movement = transform.parent.GetComponent<MovementScript>();

    SwordInfo swordInfo = other.gameObject.GetComponent<SwordInfo>();
    
    if (swordInfo && movement) {
      swordInfo.owner.Hit (healthScript, movement);
    }
  }
  
  void OnTriggerStay(Collider other) {
    OnTriggerEnter(other);
  }
}
