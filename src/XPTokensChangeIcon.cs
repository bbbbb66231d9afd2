/*
 * Shows the token count, the token icons and a maxed label. Start caps the stored count at the
 * number of unlockables. While checkTokens is set, UpdateMaxed polls PlayerPrefs each frame; on a
 * change it restarts the icon animations and clears swapped. Once the first icon is halfway
 * through its animation, UpdateTokens shows the new count.
 */
using UnityEngine;

public class XPTokensChangeIcon : MonoBehaviour
{
	public AnimateInRealTime[] icon;
	public SpriteText text;
	public SpriteText maxed;
	
	public bool checkTokens;
	
	private int numTokens;
	
	public WeaponHandler w;
	/// <summary>
	/// False from a detected change until the animation's halfway point, when the new count is
	/// displayed.
	/// </summary>
	private bool swapped = true;		
	
	void Start () 
	{
		if(w == null)
			w = GameObject.FindGameObjectWithTag("WeaponHandler").GetComponent<WeaponHandler>();
		numTokens = PlayerPrefs.GetInt("numTokens", 0);
		
		// The stored count never stays above the number of unlockables.
		if(numTokens > w.GetNumUnlockable())
			PlayerPrefs.SetInt("numTokens", w.GetNumUnlockable());
		if(w.GetNumUnlockable() <= numTokens)
			maxed.renderer.enabled = true;
		else
			maxed.renderer.enabled = false;	
		
		text.Text = numTokens + "";
		
		SetMesh(numTokens > 0);
	}

	void SetMesh(bool visible)
	{
		foreach(AnimateInRealTime air in icon)
			if(air && air.renderer)
				air.renderer.enabled = visible;
	}
	
	public void UpdateTokens()
	{	
		if(numTokens <= 0)
		{
			foreach(AnimateInRealTime air in icon)
				air.play = false;
			SetMesh(false);
		}
		else
		{
			SetMesh(true);
			text.Text = numTokens + "";
		}
		
		UpdateMaxed();
	}
	
	public void UpdateMaxed()
	{
		int curToken = PlayerPrefs.GetInt("numTokens", 0);
		
		if(w.GetNumUnlockable() <= curToken)
			maxed.renderer.enabled = true;
		else
			maxed.renderer.enabled = false;
	
		// With no tokens left, the icons hide once their animation has finished.
		if(numTokens <= 0 && icon[0].GetNormalizedTime() >= 1)
			SetMesh(false);
		
		
		if(numTokens != curToken)
		{	
			// Visibility follows the old count while the animation starts; the new count appears
			// at its halfway point.
			SetMesh(numTokens > 0);		
			numTokens = curToken;
			swapped = false;
			
			foreach(AnimateInRealTime air in icon)
				air.play = true;
		}
	}
	
	void Update () 
	{	
		if(checkTokens)
		{
			// Swaps in the new count midway through the icon animation, then sets swapped so this
			// runs once per change.
			if(!swapped && icon[0].GetNormalizedTime() >= 0.5)
			{
				
				swapped = true;
				UpdateTokens();
			}
			
			UpdateMaxed();
		}
	}
}
