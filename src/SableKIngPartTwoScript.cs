/*
 * On Start, passes this object's HealthScript to the tagged SableKingKillObjective as phase two.
 */
using UnityEngine;

public class SableKIngPartTwoScript : MonoBehaviour {

    void Start () {
        GameObject.FindGameObjectWithTag("SableKingKillObjective").GetComponent<SableKingKillObjective>().SetSableKingPhaseTwo(GetComponent<HealthScript>());
    }
}
