/*
 * Lets a thrown ragdoll damage enemies registered with it. While the torso is moving fast, every
 * remaining registered enemy within hitDist in that physics step takes one hit. After that step
 * the script stops checking.
 */
using UnityEngine;
using System.Collections.Generic;

public class RagdollTossHurtEnemyScript : MonoBehaviour {
    public Vector3 force;
    public float hitAmount = 5;
    public Rigidbody torso;
    private List<HealthScript> enemies;
    public float hitDist;
    private bool done;
    void Start () {
        // AddToRagdoll writes into this list, so it must be called only after Start has run.
        enemies = new List<HealthScript>();
    }

    public void AddToRagdoll (HealthScript health) {
        enemies.Add (health);
    }

    void FixedUpdate () {
        if (done) {
            return;
        }
        // A squared speed over 40 means a speed above about 6.3 units per second.
        if (torso.velocity.sqrMagnitude > 40) {

            // The i-- after RemoveAt makes sure the element shifted into slot i is checked; null
            // entries and entries tagged "Player" are dropped.
            for (int i = 0; i < enemies.Count; i++) {
                if (enemies[i] == null || enemies[i].gameObject.tag == "Player") {
                    enemies.RemoveAt (i);
                    i--;
                }
            }
            foreach (HealthScript enemy in enemies) {
                if (enemy && enemy.tag != "Player") {
                    // Measured from one unit above the enemy's origin, and squared, so hitDist is
                    // a squared distance: a hitDist of 4 means within 2 units.
                    float dist = (enemy.transform.position + Vector3.up - torso.transform.position).sqrMagnitude;
                    if (dist < hitDist) {
                        done = true;
                        enemy.Hit (hitAmount, 0, -1, true, true);
                    }
                }
            }
        }
    }
}
