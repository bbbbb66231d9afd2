/*
 * Objective that stays incomplete until a phase-two HealthScript is registered, then completes
 * once that target is dead or destroyed.
 */
using UnityEngine;

public class SableKingKillObjective : BasicObjective {
    private HealthScript sableKingStageTwo = null;
    private bool setKing = false;
    public void SetSableKingPhaseTwo (HealthScript s) {
        sableKingStageTwo = s;
        setKing = true;
    }

    public override bool Completed () {
        return setKing && (!sableKingStageTwo || sableKingStageTwo.IsDead());
    }
}
