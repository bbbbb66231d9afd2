/*
 * A weapon display. Its card texture and whenEnabled objects follow SetActive, and its particles
 * and animations run only while it is both current and activated. SetCurrent either starts the
 * effects and rewinds every animation state to zero, or stops them and deactivates the animated
 * objects.
 */
using UnityEngine;

public class SwordRoomWeapon : MonoBehaviour 
{
	public Camera cam;
	
	public Texture2D active;
	public Texture2D inactive;
	
	public GameObject card;
	public string text;
	
	public ParticleSystem[] psCurrent;
	public Animation[] animCurrent;
	
	bool activated;
	public void SetActive(bool isActive)
	{
		activated = isActive;
		card.renderer.material.mainTexture = isActive ? active : inactive;
		
		foreach (GameObject g in whenEnabled)
		{
			g.SetActiveRecursively(isActive);
		}
	}
	
	public void SetCurrent(bool isCurrent)
	{
		if (isCurrent && activated)
		{
			foreach (ParticleSystem ps in psCurrent)
			{
				ps.Play();
			}
			foreach (Animation anim in animCurrent)
			{
				anim.gameObject.SetActiveRecursively(true);
				anim.Play();
				foreach (AnimationState state in anim)
				{
					state.normalizedTime = 0;
				}
				
			}
		}
		else
		{
			foreach (ParticleSystem ps in psCurrent)
			{
				ps.Stop();
			}
			foreach (Animation anim in animCurrent)
			{
				anim.Stop();
				anim.gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	public GameObject memoryArea;
	public GameObject[] whenEnabled;
}
