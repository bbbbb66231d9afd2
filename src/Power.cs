/*
 * Base for sword powers; UsePower acts on the rig, and buttons read coolDown.
 */
using UnityEngine;

public abstract class Power : MonoBehaviour
{
	public string powerName;
	public PowerButtonAnimScript powerButtonAnim;
	public float coolDown;
    public float powerTime;

    public abstract void UsePower(UpperBodyPhysics owner);
}
