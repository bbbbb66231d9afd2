/*
 * Sets the level type to 1 at Start and, on each death reported to it, counts the kill and stores
 * the given name.
 */
using UnityEngine;

public class SetSurvivalModeScript : DeathListener {

    public string lastKilledVoidChosen;

    public int numVoidchosenKilled;
	void Start () {
        TimeSlowManager.GetTimeSlowManager().SetLevelType(1);
	}

    public override void OnBeingDead (RagdollScript being, int swipeType, string name) {
        ++numVoidchosenKilled;
        lastKilledVoidChosen = name;
    }
}
