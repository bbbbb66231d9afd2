/*
 * Makes a UIButton3D key send the first character of its SpriteText to the owner keyboard. The key
 * also shrinks to 95% scale for 0.1 s as press feedback.
 */
using UnityEngine;

public class GoBKeyboardKey : MonoBehaviour
{
	public GoBKeyboard owner;
	
	private UIButton3D button;
	private string myValue;
	Vector3 localScale;
	float pressUntil = Mathf.NegativeInfinity;
	void Awake()
	{
		button = GetComponent<UIButton3D>();
		button.scriptWithMethodToInvoke = this;
		button.methodToInvoke = "ButtonPress";
		
		myValue = GetComponent<SpriteText>().text;
		localScale = transform.localScale;
	}
	
	void ButtonPress()
	{
		owner.PressKey(myValue[0]);
		// Uses real time, so the press feedback still ends while the time scale is slowed or zero.
		pressUntil = Time.realtimeSinceStartup + 0.1f;
	}
	
	void Update()
	{
		if(pressUntil != Mathf.NegativeInfinity)
		{
			if(Time.realtimeSinceStartup < pressUntil)
			{
				transform.localScale = localScale*0.95f;
			}
			else
			{
				transform.localScale = localScale;
				pressUntil = Mathf.NegativeInfinity;
			}
		}
	}
}
