/*
 * Moves the menu camera between preset views. GoToMap, GoToMainMenu and GoToDetail jump straight
 * to a reference transform. Fly and ZoomToDetail instead set a target that Update approaches at
 * speed units per second. GoToMap and ZoomToDetail also set each MapArea's state, showing every
 * broad view or only the chosen area's detail.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour {
	
	public Transform mapCamera;
	public Transform startCamera;
	public Transform detailCamera;
	public GameObject mainMenu;
	
	public UIPanelManager menuSystem;
	
	public MapArea[] areas;
	
	Vector3 zoomTo;
	bool fly = false;
	float speed;
	
	void Start () {
		Time.timeScale = 1;
		GoToMainMenu();
	}
	
	void Update () {
		if(fly) {
			Vector3 fwd = Vector3.MoveTowards(transform.position, zoomTo, Time.deltaTime * speed);
			
			if(Vector3.Dot(transform.position,zoomTo) < 0) {
				fly = false;
				transform.position = zoomTo;
			} else {
				transform.position = fwd;
			}
		}
	}
	
	public void Fly() {
		fly = true;
		speed = 3;
		// Keeps x and y and targets 1.78 units past the main menu object along z.
		zoomTo = new Vector3(transform.position.x,transform.position.y,mainMenu.transform.position.z + 1.78f);
	}
	
	public void GoToMap() {
		menuSystem.gameObject.SetActiveRecursively(true);
		transform.position = mapCamera.position;
		transform.rotation = mapCamera.rotation;
		foreach(MapArea area in areas) {
			if(area) {
				area.SetState(MapArea.BROAD);
			}
		}
		fly = false;
	}
	
	public void GoToMainMenu() {
		menuSystem.gameObject.SetActiveRecursively(false);
		transform.position = startCamera.position;
		transform.rotation = startCamera.rotation;
		fly = false;
	}
	
	public void GoToDetail() {
		transform.position = detailCamera.position;
		transform.rotation = detailCamera.rotation;
		fly = false;
	}
	
	public void ZoomTo1() {
		ZoomToDetail(0);
	}
	
	public void ZoomTo2() {
		ZoomToDetail(1);
	}
	
	private void ZoomToDetail(int i) {
		speed = 2;
		fly = true;
		// Aims 2 units toward negative z from the area's center; ZoomTo2 needs at least two
		// entries in areas.
		zoomTo = areas[i].center.position - new Vector3(0,0,2);
		foreach(MapArea area in areas) {
			if(area) {
				if(area == areas[i]) {
					area.SetState(MapArea.DETAIL);
				} else {
					area.SetState(MapArea.DISABLED);
				}
			}
		}
	}
}
