/*
 * On start, finds the GameManager-tagged object, if any, and has its RagdollManager reset shaders
 * to Mobile/Diffuse.
 */
using UnityEngine;

public class ChaosDimensionScript : MonoBehaviour {

	GameObject manager;

	// Use this for initialization
	void Start ()
	{
		manager = GameObject.FindGameObjectWithTag("GameManager");
		if (manager)
		{
			manager.GetComponent<RagdollManager>().ResetShader("Mobile/Diffuse");
		}
	}
	
}
