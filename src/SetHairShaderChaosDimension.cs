/*
 * At start, when the tagged GameManager's RagdollManager reports a shader reset, hides this
 * renderer, or, if that option is off and setShader is on, swaps its material shader to the named
 * one.
 */
using UnityEngine;

public class SetHairShaderChaosDimension : MonoBehaviour {
	
	public bool disableRenderer;
	public bool setShader;
	public string newShader;
	
	GameObject manager;
	
	// Use this for initialization
	void Start () {
		
		
		manager = GameObject.FindGameObjectWithTag("GameManager");
			
		if (manager && manager.GetComponent<RagdollManager>().IsShaderReset())
		{
			
			
			if (disableRenderer)
			{
				renderer.enabled = false;
				
			}
			
			else if (setShader)
			{
				renderer.material.shader = Shader.Find(newShader);
				
			}
			
		}
		
		
	}
	
}
