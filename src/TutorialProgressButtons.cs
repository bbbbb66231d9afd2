/*
 * Draws a row of progress markers under this object, destroyed and rebuilt from the on and off
 * prefabs on every SetCompleted call.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialProgressButtons : MonoBehaviour {
    public float spacing;
    public GameObject on;
    public GameObject off;

    List<GameObject> buttons;

	// Use this for initialization
	void Start () {
        buttons = new List<GameObject>();
        ResetButtons(0);
	}

    public void SetCompleted( int start, int total )
    {
        for( int i = 0; i < buttons.Count; ++i )
            GameObject.Destroy( buttons[ i ] );

        buttons.Clear();
        for( int i = 0; i < total; ++i )
        {
            // Markers before start use the on prefab, the rest off.
            if( i >= start )
                buttons.Add( createButton( off, i, total ) );
            else
                buttons.Add( createButton( on, i, total ) );
        }
    }

    public void ResetButtons( int total )
    {
       SetCompleted( 0, total );
    }

    GameObject createButton( GameObject prefab, int idx, int total )
    {
        // Integer halving sets the start: total 5 gives x of 2,1,0,-1,-2 spacings; total 4 gives
        // 2,1,0,-1.
        float x = (total / 2 - idx) * spacing;
        Vector3 position = new Vector3( x, 0, 0 );
        GameObject button = (GameObject)GameObject.Instantiate( prefab );
        button.transform.parent = transform;
        button.transform.localScale = new Vector3( 1, 1, 1 );
        button.transform.localRotation = Quaternion.identity;
        button.transform.localPosition = position;

        return button;
    }
}
