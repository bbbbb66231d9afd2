/*
 * Picks a loading-screen texture and text color for the level being entered, taking the target
 * from the "toLoad" preference while the loading scene itself is active. Both lookups return the
 * first loadingImages entry whose sceneName matches and whose mission is negative or equals the
 * "currentMission" preference. Start applies the results to toSet and loadingText.
 */
using UnityEngine;

public class LevelToTextureMapping : MonoBehaviour {
	
	public MeshRenderer toSet;
	public SpriteText loadingText;
	public Camera cameraColor;
	public LoadingImageInfo[] loadingImages;
	
	// Use this for initialization
	void Start () {
		if(toSet)
		{
			Texture2D textureToSet = GetCurrentTexture();
			if(textureToSet != null)
			{
				toSet.renderer.material.mainTexture = textureToSet;
			}
			else
			{
				// No matching entry, or the unlock case, gives null, so the renderer is hidden.
				toSet.renderer.enabled = false;
			}
			
			// get loading text color
			if(loadingText)
			{
				loadingText.SetColor(GetCurrentLoadingColor());
			}
		}
	}
	
	public Color GetCurrentLoadingColor()
	{
		string sceneName = Application.loadedLevelName;
		if(sceneName=="loadingscene")
			sceneName = PlayerPrefs.GetString("toLoad");
		
		// hardcode the unlock screen
		if(sceneName=="sword_sphere" && PlayerPrefs.HasKey("showUnlock"))
		{
			// Fully transparent, so no loading text shows on the unlock screen.
			return new Color(0,0,0,0);
		}
		
		// look in other loading screens
		for(int a=0;a<loadingImages.Length;a++)
		{
			if(sceneName==loadingImages[a].sceneName)
			{
				if(loadingImages[a].mission < 0 || PlayerPrefs.GetInt("currentMission") == loadingImages[a].mission)
				{
					return loadingImages[a].loadingColor; 
				}
			}
		}
		
		return Color.white;
	}
	
	public Texture2D GetCurrentTexture()
	{
		string sceneName = Application.loadedLevelName;
		if(sceneName=="loadingscene")
			sceneName = PlayerPrefs.GetString("toLoad");
		
		if(cameraColor)
		{
			// hardcode the unlock screen
			if(sceneName=="sword_sphere" && PlayerPrefs.HasKey("showUnlock"))
			{
				// Each call also resets the camera background: white for the unlock case, black
				// otherwise.
				cameraColor.backgroundColor = Color.white;
				return null;
			}
			
			cameraColor.backgroundColor = Color.black;
		}
			
		for(int a=0;a<loadingImages.Length;a++)
		{
			if(sceneName==loadingImages[a].sceneName)
			{
				if(loadingImages[a].mission < 0 || PlayerPrefs.GetInt("currentMission") == loadingImages[a].mission)
				{
					return loadingImages[a].texture;
				}
			}
		}
				
		return null;
	}
}
