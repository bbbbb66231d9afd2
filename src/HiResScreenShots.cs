/*
 * Editor-only capture tool. K queues a screenshot, L renders cameras[0] at captureScale times the
 * screen size into a PNG, and holding V captures every frame at a fixed frame rate. K and V shots
 * go into a timestamped folder created once per instance; L shots go straight to ../screenshots.
 * OnDrawGizmos marks the bounds of several aspect ratios on the screen, and GetMainGameViewSize
 * reads the editor Game view size through reflection.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Reflection;
using System.IO;

public class HiResScreenShots : MonoBehaviour
{	
	public Camera[] cameras;
	public int captureScale;	
	public int frameRate;
		
	public Vector2 gameWindowSize;
	
	/// <summary>
	/// Static counters that number successive captures; Start resets them to zero.
	/// </summary>
	static int videoCaptureNumber = 0;
	static int screenCaptureNumber = 0;
	
	bool takeHiResShot = false;		
	
	/// <summary>
	/// Created on the first capture, timestamped to the millisecond, and reused for the instance's
	/// lifetime.
	/// </summary>
	DirectoryInfo folder = null;
	
	// Use this for initialization
	void Start ()
	{
		videoCaptureNumber = 0;
		screenCaptureNumber = 0;
	}
	
	public static string DirectoryName()
	{
		// The relative path resolves against the process working directory; the stamp is
		// year-month-day_hour-minute-second.millisecond.
		return string.Format("../screenshots/screen_{0}/", System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss.fff"));
	}
	public static string ScreenShotName()
	{		
		return string.Format("../screenshots/screen_{0}.png", System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss.fff"));
	}
	
	public void TakeHiResShot()
	{
		takeHiResShot = true;
	}
	
	float lastScreen = -1;
	void LateUpdate() 
	{	
		if(Application.isEditor)
		{
			// The |= keeps a shot requested through TakeHiResShot pending until it is taken.
			takeHiResShot |= Input.GetKeyDown("k");
			bool forced = false;
			if(Input.GetKeyDown(KeyCode.L))
			{
				takeHiResShot = true;
				forced = true;
			}
			// Reset every frame, so fixed-step timing applies only on frames where V is held.
			Time.captureFramerate = 0;
			
	        // capture current frame
	        bool videoCapture = Input.GetKey( "v" );		        
			
			if(takeHiResShot || videoCapture)
			{
				// Limits shots to about one per 16 milliseconds of real time; a held V captures
				// every frame.
				if(videoCapture || Time.realtimeSinceStartup - lastScreen > 0.016f)
				{
					if(videoCapture)
					{
						// Game time now advances 1/frameRate per frame; with frameRate 30, frames
						// are 33 ms of game time apart however slowly they are saved.
						Time.captureFramerate = frameRate;
					}
					
					lastScreen = Time.realtimeSinceStartup;
										
					if(folder == null)
						folder = Directory.CreateDirectory(DirectoryName());
					takeHiResShot = false;
					// L uses the render-texture path; K and V use CaptureScreenshot with
					// captureScale as supersize.
					if(forced)
					{
						// For example, 1280x720 with captureScale 2 gives a 2560x1440 image.
						int resWidth = Screen.width*captureScale;
				       	int resHeight = Screen.height*captureScale;
						
				        Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
						
						// Only the first camera in cameras is rendered on this path.
						Camera camera = cameras[0];				
						RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
						camera.targetTexture = rt;
						camera.Render();
						
						RenderTexture.active = rt;
						screenShot.ReadPixels( new Rect(0,0,resWidth,resHeight), 0, 0);
						screenShot.Apply();
						
						// Detaching the target and clearing the active texture before destroying
						// rt returns the camera to rendering on screen.
						camera.targetTexture = null;
						RenderTexture.active = null; // added to avoid errors				
						Destroy( rt );
						
						byte[] bytes = screenShot.EncodeToPNG();
						Destroy( screenShot );
						// The PNG is written to a timestamped name directly under ../screenshots,
						// not inside folder.
						writeOut(bytes, resWidth, resHeight);
					}
					else
					{
						string name = ScreenShotName();
	        			Debug.Log( string.Format("Took screenshot to: {0}", name));
						
						// Files are named videocaptureN or screencaptureN inside folder, each
						// counter advancing independently.
						Application.CaptureScreenshot(
						string.Format("{0}/{1}.png", folder.FullName, 
						(videoCapture ? "videocapture" + (videoCaptureNumber++) : "screencapture" + (screenCaptureNumber++)))
						, captureScale);
					}
				}
			}
		}	
	}
		
    void OnDrawGizmos()
    {
		// frustum for the 16:9 window
		gameWindowSize = GetMainGameViewSize();
		
		// A tiny distance puts the points just in front of the camera, so the rays lie on the
		// screen's edges.
		float distance = 0.001f;
		Vector3 bottomLeft = camera.ScreenPointToRay(new Vector3(0, 0, 0)).GetPoint(distance);
		Vector3 topLeft = camera.ScreenPointToRay(new Vector3(0, Screen.height, 0)).GetPoint(distance);
		// Each marker is drawn as tall as the screen's left edge at that distance.
		Vector3 globalUp = transform.up * (topLeft-bottomLeft).magnitude;
		
		// Markers sit either side of the centre at half-widths of 0.75, 8/9 and 2/3 of the screen
		// height, bounding centred 1.5:1, 16:9 and 4:3 areas. On a 1920x1080 screen the red lines
		// are 810 px from x=960.
		Vector3 leftTrueOne = camera.ScreenPointToRay(new Vector3(Screen.height*1.5f/2 + Screen.width/2, 0, 0)).GetPoint(distance);
		Vector3 right18 = camera.ScreenPointToRay(new Vector3(Screen.height*8/9f + Screen.width/2, 0, 0)).GetPoint(distance);
		Vector3 rightAuto = camera.ScreenPointToRay(new Vector3(Screen.height*2/3f + Screen.width/2, 0, 0)).GetPoint(distance);
										
		Vector3 rightTrueOne = camera.ScreenPointToRay(new Vector3(Screen.width/2 - Screen.height*1.5f/2, 0, 0)).GetPoint(distance);
		Vector3 left18 = camera.ScreenPointToRay(new Vector3(Screen.width/2 - Screen.height*8/9f, 0, 0)).GetPoint(distance);
		Vector3 leftAuto = camera.ScreenPointToRay(new Vector3(Screen.width/2 - Screen.height*2/3f, 0, 0)).GetPoint(distance);
		
		Gizmos.color = Color.red;
		Gizmos.DrawRay(leftTrueOne, globalUp); 
		Gizmos.DrawRay(rightTrueOne, globalUp); 
		
		Gizmos.color = Color.blue;
		Gizmos.DrawRay(right18, globalUp); 
		Gizmos.DrawRay(left18, globalUp); 
		
		Gizmos.color = Color.yellow;
		Gizmos.DrawRay(rightAuto, globalUp); 
		Gizmos.DrawRay(leftAuto, globalUp); 
    }
	
	public static Vector2 GetMainGameViewSize()
	{
		// Reflection reaches the editor's GameView type and its non-public static
		// GetSizeOfMainGameView, which returns the Game view size as a Vector2.
		Type T = Type.GetType("UnityEditor.GameView,UnityEditor");
		MethodInfo GetSizeOfMainGameView = T.GetMethod("GetSizeOfMainGameView",BindingFlags.NonPublic | BindingFlags.Static);
		System.Object Res = GetSizeOfMainGameView.Invoke(null,null);
		return (Vector2)Res;
	}
	
	
	/// <summary>
	/// There is no yield, so this runs as an ordinary method: the file is written when called, and
	/// the return value is null.
	/// </summary>
	public IEnumerable writeOut( byte[] bytes, int wid, int hei)
	{
        string name = ScreenShotName();
        File.WriteAllBytes(name, bytes);
		Debug.Log( string.Format("Took screenshot to: {0}", name));   		
		return null;
	}
}
