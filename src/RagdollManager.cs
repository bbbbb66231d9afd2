using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the registered ragdolls in spawn order and removes the oldest first to stay under the
/// count and frame-rate limits.
/// </summary>
public class RagdollManager : MonoBehaviour {
	
	/*These are for regular ragdolls*/
	public float minFPS; //If FPS dips down (< 55), cap to current amount (don't go above this number, though)
	public int maxRagolls, minRagdolls; //Set a hard maximum for ragdolls
	
	private List<RagdollScript> ragdolls = new List<RagdollScript>(); //All ragdolls placed into the world
	
	public List<RagdollScript> GetRagdolls() {
		return ragdolls;
	}
	
	private bool resetShader = false;
	private Shader newShader;
	
	// Update is called once per frame
	void Update () {
		//Ragdolls * arbitrarily 5 = about the same as FPS
		if (ragdolls.Count > minRagdolls && GetComponent<FPSManager>().GetFPS() < minFPS) {
			Destroy (ragdolls[0].gameObject);
			ragdolls.RemoveAt(0);
		}
		// The hard cap is enforced at once, whatever the frame rate.
		while (ragdolls.Count > maxRagolls) {
			Destroy (ragdolls[0].gameObject);
			ragdolls.RemoveAt(0);
		}
	}
	
	public void Register(RagdollScript ragdoll) {
		// Only ragdolls registered after ResetShader has been called get the new shader and drag.
		if (resetShader && ragdoll && ragdoll.ragdollmesh && !ragdoll.ignoreShaderReset) { //ignoreShaderReset for certain ragdolls that shouldn't reset the shader (eg npc mindgames fade to skeleton)
			ragdoll.ragdollmesh.material.shader = newShader;
		}
		if (resetShader && ragdoll) { //resetShader is true for any map that wants to reset the ragolls (eg arcane graveyard/anorthean desert w/ constant fade to skele)
			//Increase the drags on the ragdoll while the shader is reset to rid the jittery
			foreach (Rigidbody rag in ragdoll.GetComponentsInChildren<Rigidbody> ()) {
				rag.drag = 1;
			}
		}
		ragdolls.Add (ragdoll);
	}
	
	public void Remove(RagdollScript ragdoll) {
		if (ragdolls.Contains (ragdoll))
			ragdolls.Remove (ragdoll);
	}
	
	public bool IsShaderReset() {
		return resetShader;
	}
	
	//Disable the use of GoB shader so we can run them through non-mac platforms without excessive flickering
	public void ResetShader(string sh) {
		//Call once in OnPreRender of PassThroughScript
		resetShader = true;
		//Replace the ragdoll shader to something that won't give the magnitude table error
		newShader = Shader.Find (sh);
	}
}
