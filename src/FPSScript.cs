/*
 * In debug builds, shows the ten-frame average frame rate on fpsText every half second, green at
 * low performance level and red otherwise. Other builds hide the renderer and disable the script
 * on the first Update.
 */
using UnityEngine;

public class FPSScript : MonoBehaviour 
{
	public PerformanceOptions perfOptions;
	public SpriteText fpsText;
	
	int pos = 0;
	
	float lastDraw;
	float[] fps = new float[10];
	
	void Update () 
	{
		if(!Debug.isDebugBuild)
		{
			renderer.enabled = false;
			enabled = false;
			return;
		}
		
		renderer.enabled = true;
		fps[pos % fps.Length] = 1 / Time.deltaTime;
		pos++;
		if(Time.time - lastDraw > 0.5f)
		{
			float average = 0;
			for(int i=0;i < fps.Length;i++)
				average += fps[i];
			average /= fps.Length;
			lastDraw = Time.time;
			fpsText.Text = "" + average;
		}
		
		
		int level = perfOptions.GetPerformanceLevel();
		if(level == PerformanceOptions.LOW_PERFORMANCE)
			fpsText.Color = new Color(0, 1, 0, 1);
		else
			fpsText.Color = new Color(1, 0, 0, 1);
		
	}	
}
