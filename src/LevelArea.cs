using UnityEngine;

/// <summary>
/// A selectable level on the map. A click dismisses the shared info bar; after a delay, Update
/// copies this level's name, detail, preview and scene into the bar's DetailMenuScript and brings
/// the bar back in.
/// </summary>
public class LevelArea : MonoBehaviour {
	
	public GameObject infoBar;
	public Texture levelPreview;
	public string levelDetail;
	public string levelName;
	
	public string sceneName;
	
	/// <summary>
	/// Positive infinity means no display is pending; Show(0) displays on the next Update.
	/// </summary>
	float displayAt = float.PositiveInfinity;
	
	public void OnClick() {
		infoBar.GetComponent<UIInteractivePanel>().Dismiss();
		Show(0.5f);
	}
	
	public void Show(float after) {
		displayAt = Time.time + after;
	}
	
	private void Update() {
		if(Time.time >= displayAt) {
			displayAt = float.PositiveInfinity;
			DetailMenuScript detailMenu = infoBar.GetComponent<DetailMenuScript>();
			detailMenu.levelName.Text = levelName;
			detailMenu.levelDetail.Text = levelDetail;
			detailMenu.levelPreview.renderer.material.mainTexture = levelPreview;
			detailMenu.scene.scene = sceneName;
			infoBar.GetComponent<UIInteractivePanel>().BringIn();
		}
	}
}
