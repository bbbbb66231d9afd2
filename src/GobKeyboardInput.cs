/*
 * Contract for GoBKeyboard receivers: one call per character, per backspace and on done.
 */
using UnityEngine;

public abstract class GobKeyboardInput : MonoBehaviour
{
	public abstract void RecieveInput(char data);
	public abstract void Backspace();
	public abstract void Done();
}
