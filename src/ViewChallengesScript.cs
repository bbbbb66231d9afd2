/*
 * Starts with its whole hierarchy deactivated. DisplayChallengeInfo reactivates the count text and
 * button, hides the cloud and the count text's renderer, and sets didStart.
 */
using UnityEngine;

public class ViewChallengesScript : MonoBehaviour
{

	public MeshRenderer cloud;

	public SpriteText numChallenges;
	
	public GameObject button;

	private bool didStart;
	
	void Start()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	private void DisplayChallengeInfo()
	{
		didStart = true;
		numChallenges.gameObject.SetActiveRecursively(true);
		button.SetActiveRecursively(true);
		cloud.enabled = false;
		numChallenges.renderer.enabled = false;
	}
	
	void Update()
	{

	}
}
