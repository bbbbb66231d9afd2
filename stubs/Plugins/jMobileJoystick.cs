// Stand-in of the on-screen joystick of the mobile controls asset that jMouseLook comes from: its
// stick position (-1..1 on each axis), plain state that a scene file sets.
using UnityEngine;

public class jMobileJoystick : MonoBehaviour
{
    public Vector2 position;
}
