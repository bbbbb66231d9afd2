using UnityEngine;

//Receiving end of messages from ChallengerGetterScript when challenges are either added or removed

public abstract class ChallengeListener : MonoBehaviour {

	public abstract void AddedChallenge(ChallengerInfo ch);
	
	public abstract void RemovedChallenge(ChallengerInfo ch);
	
}
