using UnityEngine;

/// <summary>
/// Holds a reference to an unlock item; the update step does nothing.
/// </summary>
public class LoreseekerButtonFix : MonoBehaviour {

    public LoreseekerSwordSphereUnlock item;



	// Update is called once per frame
	void Update () {
	
	}
}
