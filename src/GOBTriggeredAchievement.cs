/*
 * Achievement base whose progress check runs when CheckNow is called.
 */
using UnityEngine;

public abstract class GOBTriggeredAchievement : GOBAchievement {

	public abstract void CheckNow();

}
