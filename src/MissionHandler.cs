/*
 * Holds the books assigned in the inspector and contains no logic.
 */
using UnityEngine;

public class MissionHandler : MonoBehaviour {
	
	public BookDescriptor[] books;
	
}
