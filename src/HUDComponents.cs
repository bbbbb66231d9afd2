/*
 * Holds the Inspector-assigned enemy health bar.
 */
using UnityEngine;

public class HUDComponents : MonoBehaviour 
{
	public HealthBarScript enemyBar;
}
