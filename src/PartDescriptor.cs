using UnityEngine;

//Groups levels together these are like acts
public class PartDescriptor : MonoBehaviour {

	public MissionDescriptor[] missions;
	public string partName;
}
