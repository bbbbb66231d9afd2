using UnityEngine;

public class TempLightOscilation : MonoBehaviour {
	// Update is called once per frame
	void Update () {
	    Vector3 newPos = transform.localPosition;
	    // Bobs between y = -7 and 3 with a period of about 3.14 s.
	    newPos.y = Mathf.Sin(Time.time * 2.0f) * 5.0f -2.0f;
        transform.localPosition = newPos;
	}
}
