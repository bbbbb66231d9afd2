/*
 * Describes a book as its ordered parts, a name and a cover; MissionCurrentChapter flattens the
 * parts' missions into one list.
 */
using UnityEngine;

public class BookDescriptor : MonoBehaviour {

	public PartDescriptor[] parts;
	public string bookname;
	
	public Texture2D bookCover;
}
