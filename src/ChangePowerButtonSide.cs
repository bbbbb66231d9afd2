/*
 * Puts the power button on the left, under this object, or on the right, under
 * powerButtonRightPos. The choice is stored in PlayerPrefs under "buttonSide". Start restores it,
 * defaulting to right, and in the editor the P key flips it.
 */
using UnityEngine;

public class ChangePowerButtonSide : MonoBehaviour
{
	public const int POWER_BUTTON_LEFT = 0;
	public const int POWER_BUTTON_RIGHT = 1;
	
	public GameObject powerButton;
	
	public GameObject powerButtonRightPos;
	
	private void Start()
	{
		SetSide(PlayerPrefs.GetInt("buttonSide", POWER_BUTTON_RIGHT));
	}
	
	private void SetSide(int side)
	{
		PlayerPrefs.SetInt("buttonSide", side);
		// Any value other than POWER_BUTTON_LEFT, including unknown ones, puts the button on the
		// right.
		if (side == POWER_BUTTON_LEFT)
		{
			powerButton.transform.parent = transform;
			powerButton.transform.localPosition = Vector3.zero;
		}
		else
		{
			powerButton.transform.parent = powerButtonRightPos.transform;
			powerButton.transform.localPosition = Vector3.zero;
		}
	}
	
	private void Update()
	{
		if (Application.isEditor && Input.GetKeyUp(KeyCode.P))
		{
			SetSide(PlayerPrefs.GetInt("buttonSide", POWER_BUTTON_RIGHT) == POWER_BUTTON_RIGHT ? POWER_BUTTON_LEFT : POWER_BUTTON_RIGHT);
		}
	}
}
