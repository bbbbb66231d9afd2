using UnityEngine;

/// <summary>
/// Data for one mission. SelectMission needs an object tagged "MapDetails".
/// </summary>
public class MissionDescriptor : MonoBehaviour {

	public string missionName;
	public SpriteText description;
	public GameObject mesh;
	
	public string level;
	
	//Starting with 0 and count inclusive to how many missions we have
	public int missionIndex;
	
	public void SelectMission(){
		GameObject.FindGameObjectWithTag("MapDetails").GetComponent<MapDetail>().SelectMission(this);
	}
}
