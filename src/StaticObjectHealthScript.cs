/*
 * Tracks health for a static object that loses health to swiping swords or to direct Hit calls. It
 * calls Kill on its target once, the first time health reaches zero or below.
 */
using UnityEngine;

public class StaticObjectHealthScript : MonoBehaviour {
  public KillableStaticObject toKill;
  public float health;

  bool dead = false;

  void OnTriggerEnter(Collider other) {
    if (dead)
      return;

    SwordFollowerScript holder = SwordDescription.GetSwordHolderFromCollider(other);
    if (holder && holder.sword) {
      if (holder.IsSwiping()) {
	health -= holder.sword.damage;
      }
      // This check runs even when no damage was applied, so zero starting health kills on the
      // first sword contact.
      if (health <= 0) {
	dead = true;
	toKill.Kill();
      }
    }
  }

  public void Hit(float amount) {
    if (dead)
      return;

    health -= amount;

    if (health <= 0) {
      dead = true;
      toKill.Kill();
    }
  }
}
