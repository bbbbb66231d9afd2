/*
 * Shows the helmet decorations a ChallengerInfo selects, can destroy the unused ones, and tints
 * the child renderers with the challenger's first colour. The info is kept so that OnEnable can
 * apply it again.
 */
using UnityEngine;

public class ChallengerHelmet : MonoBehaviour {
	
	public GameObject spikes;
	public GameObject horns;
	public GameObject tusks;
	public GameObject feathers;
	
	public bool destroyUnused = false;
	
	private ChallengerInfo lastInfo;
	
	public void SetHelmet(ChallengerInfo info) {
		lastInfo = info;
		
		if (spikes) {
			spikes.SetActiveRecursively(info.helmetSpikes);
		}
		
		if (horns) {
			horns.SetActiveRecursively(info.helmetHorns);
		}
		
		if (tusks) {
			tusks.SetActiveRecursively(info.helmetTusks);
		}
		
		if (feathers) {
			feathers.SetActiveRecursively(info.helmetFeathers);
		}

		// Destroying runs after the activation calls, so unselected decorations are removed rather
		// than just hidden.
		if (destroyUnused) {
			if (spikes && !info.helmetSpikes) {
				Destroy(spikes);
			}
			if (horns && !info.helmetHorns) {
				Destroy(horns);
			}
			if (tusks && !info.helmetTusks) {
				Destroy(tusks);
			}
			if (feathers && !info.helmetFeathers) {
				Destroy(feathers);
			}
		}

		Renderer[] rends = GetComponentsInChildren<Renderer>();

		foreach (Renderer rend in rends) {
			// Materials without a _Color property are skipped, and color1 indexes the shared
			// colour table.
			if (rend.material.HasProperty("_Color")) {
				rend.material.color = ChallengerScript.colorOptions1[info.color1];
			}
		}
	}
	
	//In case we use on the editing screen...
	void OnEnable() {
		if (lastInfo!=null) {
			SetHelmet(lastInfo);
		}
	}
}
