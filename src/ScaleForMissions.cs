/*
 * On the first LateUpdate only, and only in mission levels, applies the local position and scale
 * set on this component; otherwise the transform keeps its own.
 */
using UnityEngine;

public class ScaleForMissions : MonoBehaviour {
    bool didSet;
    public Vector3 localPosition;
    public Vector3 localScale;

    void LateUpdate () {
        if (!didSet) {
            didSet = true;
            if (TimeSlowManager.GetTimeSlowManager().GetLevelType() == TimeSlowManager.MISSION_LEVEL) {
                transform.localPosition = localPosition;
                transform.localScale = localScale;
            }
        }
    }
}
