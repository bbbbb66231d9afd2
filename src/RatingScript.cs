/*
 * Shows the first rating + 1 of five renderers; items must hold at least five.
 */
using UnityEngine;

public class RatingScript : MonoBehaviour {

	public MeshRenderer[] items;
	
	void Start(){
		// Random.value times 6 truncates to 0 through 6, giving -1 through 5. -1 shows none, and
		// both 4 and 5 show all five.
		SetRating((int)(Random.value * 6) - 1);
	}
	
	public void SetRating(int rating){
		for (int i = 0; i < 5; i++)
		{
			items[i].enabled = i <= rating;
		}
	}
}
