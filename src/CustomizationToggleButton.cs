/*
 * Three-state toggle (on, off, locked) that shows the matching renderer and locks when the level
 * passed in is below requiredLevel. It plays a sound for each press and tells mainScreen to
 * refresh. With an owner set it acts as a radio button: an off press turns it on and informs the
 * owner, while an on press only plays the locked sound.
 */
using UnityEngine;

public class CustomizationToggleButton : MonoBehaviour
{
	public const int ON = 0;
	public const int OFF = 1;
	public const int LOCKED = 2;

	public AudioClip onsound;

	public AudioClip offsound;

	public AudioClip lockedsound;

	public ChallengesCustomizationScreen mainScreen;

	public CustomizationRadioButtons owner;

	public SpriteText associatedText;

	public Renderer on;

	public Renderer off;

	public Renderer locked;

	public int requiredLevel;

	private int curr = OFF;

	private Vector3 localScale;

	private float pressUntil = float.NegativeInfinity;

	private void Start()
	{
		localScale = transform.parent.localScale;
	}

	public void SetValue(int val)
	{
		// Once locked, this overload leaves the state alone; int.MaxValue as the level means the
		// level check cannot lock it.
		if (curr != LOCKED)
			SetValue(val, int.MaxValue);
	}

	public void SetValue(bool val, int currentLevel)
	{
		SetValue(val ? ON : OFF, currentLevel );
	}

	public void SetValue(int val, int currentLevel)
	{
		if (currentLevel < requiredLevel)
		{
			val = LOCKED;
		}
		
		curr = val;
		on.renderer.enabled = val == ON;
		off.renderer.enabled = val == OFF;
		locked.renderer.enabled = val == LOCKED;
	}

	public void Toggle()
	{
		if (curr == ON && !owner)
		{
			SetValue(OFF);
			audio.PlayOneShot(offsound);
			mainScreen.UpdateChallengerInfo();
		}
		else if (curr == OFF)
		{
			SetValue(ON);
			audio.PlayOneShot(onsound);
			if(owner)
				owner.UpdateSelections(this);
			
			mainScreen.UpdateChallengerInfo();
		}
		else
		{
			audio.PlayOneShot(lockedsound);
		}
		// Real time keeps the 0.1 s shrink running even when Time.timeScale is zero.
		pressUntil = Time.realtimeSinceStartup + 0.1f;
	}

	public bool GetEnabled()
	{
		return curr == ON;
	}
	
	
	void Update()
	{
		// NegativeInfinity means no press is pending, so the parent's scale is only touched after
		// a press, then restored once.
		if (pressUntil != float.NegativeInfinity)
		{
			if (Time.realtimeSinceStartup < pressUntil)
			{
				transform.parent.localScale = localScale * 0.95f;
			}
			else
			{
				transform.parent.localScale = localScale;
				pressUntil = float.NegativeInfinity;
			}
		}
	}
	
}
