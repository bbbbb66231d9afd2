/*
 * Base for scene objects whose subclasses each define how they are killed.
 */
using UnityEngine;

public abstract class KillableStaticObject : MonoBehaviour
{

	public abstract void Kill();

}
