/*
 * Start and Update have empty bodies, so this component has no effect.
 */
using UnityEngine;

public class TempScript : MonoBehaviour {
    bool start = false;
	void Start () {
	}

    void Update()
    {

        if (!start)
        {
        }
    }
}
