/*
 * Stores a quality level under the PlayerPrefs key named by variable and applies it to
 * QualitySettings. It also shows whichever of the on and off button renderers matches that level.
 */
using UnityEngine;

public class FancyGraphicsToggleScript : MonoBehaviour
{
	public MeshRenderer buttonOn;
	public MeshRenderer buttonOff;
	
	public string variable;
	public int on = 0;
	public int off = 0;
	public int defaultValue = 0;
	
	// Use this for initialization
	void Start () 
	{
		SetGraphics(PlayerPrefs.GetInt(variable, defaultValue));
	}
	
	void Toggle()
	{
		// toggle
		int graphicsLevel = PlayerPrefs.GetInt(variable, defaultValue);		
		// Any stored level other than on switches to on; only on switches to off.
		int valToSet = on;
		
		if (graphicsLevel == on)
			valToSet = off;
		
		SetGraphics(valToSet);
	}
	
	void SetGraphics(int side)
	{
		QualitySettings.SetQualityLevel(side);
		PlayerPrefs.SetInt(variable, side);
		
		buttonOn.enabled = side == on;
		buttonOff.enabled = side == off;
		
	}
}
