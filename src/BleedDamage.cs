/*
 * Component holding a private bleed rate, with an empty per-frame update.
 */
using UnityEngine;

public class BleedDamage : MonoBehaviour {

	private float bleedPerSecond;

	void Update()
	{
	}
	
}
