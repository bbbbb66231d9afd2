/*
 * Each frame sets the camera's local y to -2.2 times the owner's local y, so an owner at y = 1
 * puts the camera at -2.2. The other axes are unchanged.
 */
using UnityEngine;

public class MainPlayerCameraScript : MonoBehaviour {

    public MovementScript owner;
    public bool canMoveCamera = true;
    void Update () {
        if (owner)
        {
            Vector3 pos = transform.localPosition;
            pos.y = owner.transform.localPosition.y * -2.2f;
            transform.localPosition = pos;
        }
    }
}
