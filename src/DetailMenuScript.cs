/*
 * Holds the level detail panel's widgets, which LevelArea fills before showing it.
 */
using UnityEngine;

public class DetailMenuScript : MonoBehaviour {
	public GameObject levelPreview;
	public SpriteText levelDetail;
	public SpriteText levelName;
	
	public UIBtnLoadScene scene;
}
