/*
 * Acts as a start-up gate for expansion files; off Android it loads the start screen at once. On
 * Android, each GUI pass before downloading tries to find the expansion path and shows an error
 * line while it is missing. Once found, it requests the main OBB if absent and starts a coroutine
 * that polls every half second until the file exists. The coroutine then loads it through the WWW
 * cache and opens the start screen, or quits 3 seconds after an error.
 */
using UnityEngine;
using System.Collections;

public class DownloadOBBFiles : MonoBehaviour 
{
	
	public GUISkin skin;
	
	//When true, it means the files are downloading
	private bool downloading = false;
	
	private string mainPath;
	
	private string expPath;
	
	private WWW obb_download;
	
	private string text = string.Empty;
	
	void OnGUI()
	{
		
		if (!GooglePlayDownloader.RunningOnAndroid()) {
			Application.LoadLevel("startscreen 1");
			return;
		}
		
		GUI.skin = skin;
		
		// downloading stays set, so only one coroutine starts.
		if (downloading == false) 
		{
		
			if(expPath == null) 
			{ 
				try 
				{ 
					expPath = GooglePlayDownloader.GetExpansionFilePath(); 
				} 
				catch (System.Exception) 
				{ 
					expPath = null; 
				} 
			} 
			if(expPath == null) { 
				text = "Could not retrieve extra files. Please try again later." ;
			} else { 
				mainPath = GooglePlayDownloader.GetMainOBBPath(expPath); 
				
		
				if(mainPath == null) { 
					GooglePlayDownloader.FetchOBB();
				}
				downloading = true;
				StartCoroutine(CoroutineLoadLevel());
			}
			
		}
		
		GUI.Label(new Rect(0, Screen.height - 55, Screen.width, 35), text);
		
	}
	
	protected IEnumerator CoroutineLoadLevel() {
		{
			
			//*****IMPORTANT: WAIT UNTIL THE Obb FILE EXISTS AT 'mainpath'.*******
			while(mainPath == null)
			{
				yield return new WaitForSeconds(0.5f);
				mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			}
			
			
			//download the Obb file as a www stream below.
			
			downloading = true;
			string uri = "file://" + mainPath;
			
			obb_download = WWW.LoadFromCacheOrDownload(uri, 0);
			yield return obb_download;
			if(obb_download.error != null) {
				text = "Could not download file! Application will now quit.";
				yield return new WaitForSeconds(3);
				Application.Quit();
			}else{
				Application.LoadLevel("startscreen 1");
			}
		}

	}
}
