/*
 * Averages the frame rate over the last ten frames in a ring buffer indexed by pos, read through
 * GetFPS.
 */
using UnityEngine;

public class FPSManager : MonoBehaviour 
{	
	int pos = 0;
	
	float currentFPS;
	float[] fps = new float[10];	

	void Update () 
	{
		fps[pos % fps.Length] = 1 / Time.deltaTime;
		pos++;
		
		float average = 0;
		for(int i=0;i < fps.Length;i++)
			average += fps[i];
		average /= fps.Length;
		currentFPS = average;
	}
	
	public float GetFPS()
	{
		return currentFPS;
	}
}
