/*
 * Switches a map region's visuals: BROAD shows only the broad view, DETAIL only the level markers,
 * and DISABLED neither.
 */
using UnityEngine;

public class MapArea : MonoBehaviour {
	
	public const int DISABLED = 0;
	public const int BROAD = 1;
	public const int DETAIL = 2;
	
	public GameObject broadView;
	public LevelArea[] detailViews;
	
	public Transform center;
	
	private void Start() {
	}
	
	private void Update() {
	}
	
	public void SetState(int state) {
		bool anyDetail = false;
		if(state == DISABLED || state == DETAIL) {
			broadView.gameObject.SetActiveRecursively(false);
			
			if(state == DETAIL) {
				anyDetail = true;
			}
		} else {
			broadView.gameObject.SetActiveRecursively(true);
		}
		
		foreach(LevelArea area in detailViews) {
			if(area) {
				area.gameObject.SetActiveRecursively(anyDetail);
			}
		}
		
		if(state == DETAIL) {
			// DETAIL also makes the first level's info appear on its next Update, so detailViews
			// must not be empty then.
			detailViews[0].Show(0);
		}
	}
}
