//-------------------------------------------------
//                    jMouseLook
//-------------------------------------------------

using UnityEngine;

[AddComponentMenu("")]
public class jMouseLook : MonoBehaviour
{
	// Variables
	public float sensitivityY = 5f;
	float rotationY = 0F;
	
	public jMobileJoystick rightJoystick;
	
	// Update
	void Update ()
   {
		float tY;
		
		if((Application.platform==RuntimePlatform.IPhonePlayer) || (Application.platform==RuntimePlatform.Android))
			tY = -rightJoystick.position.y * sensitivityY;
		else
			tY = -Input.GetAxis("Mouse Y") * sensitivityY;
		
		// Unity reports this angle in the 0..360 range, so pitch on one side of level appears as
		// values near 360 rather than negatives.
		float prevRotationY = transform.localEulerAngles.x;
		
		rotationY = transform.localEulerAngles.x + tY;
		
		// make sure the camera doesn't flip when it goes above 60 or rotate around when its below 60
		if(prevRotationY <= 60)
		{
			if(tY>0)
			{
			  if(rotationY>60)
				rotationY = 60;
			}
			else if(tY<0)
			{   	
			  if(rotationY<0)
			  {
				rotationY+=360;
				if(rotationY<300)
				  rotationY = 300;
			  }
			}
		}
		else if(prevRotationY >= 300)
		{
			if(tY<0)
			{
				if(rotationY<300)
					rotationY = 300;
			}
			else if(tY>0)
			{
				// Crossing 360 wraps to the low band, e.g. prev 350 with tY 20 gives 370, then 10.
				if(rotationY>360)
				{
					rotationY-=360;
					if(rotationY>60)
					  rotationY = 60;
				}
			}
		}
	
		// Roll is reset to zero.
		transform.localEulerAngles = new Vector3(rotationY,transform.localEulerAngles.y, 0);
	}
}
