/*
 * Authenticates the local Social user at Start and toggles the Game Center panel. The panel opens
 * only after authentication has succeeded; otherwise a click retries it. connected is static and
 * is written only by the static callback ConfirmAuthenticated.
 */
using UnityEngine;

public class GameCenterGUIScript : MonoBehaviour
{
	public UIInteractivePanel panel;
	public Renderer gcConnected;
	public Renderer gcDisconnected;

	private bool isVisible;
	private static GameCenterGUIScript inst;
	float lastClick = Mathf.NegativeInfinity;
	
	static bool connected = false;
	void Start ()
	{
		inst = this;
		Social.localUser.Authenticate(ConfirmAuthenticated);
	}
	
	public void ToggleGameCenter()
	{
		// Clicks within half a second of the last one are ignored, so a double tap does not open
		// and close the panel.
		if(Time.time - lastClick < 0.5f)
			return;
		audio.Play();
		lastClick = Time.time;
		if(!isVisible)
		{
			if(connected)
			{
				panel.BringIn();
				isVisible = true;
			}
			else
				Social.localUser.Authenticate(ConfirmAuthenticated);
		}
		else
		{
			panel.Dismiss();
			isVisible = false;
		}
	}
	
	public void OpenAchievements()
	{
		GameCenterPlugin.ShowGameCenter(GameCenterPlugin.ACHIEVEMENTS);
	}
	
	public void OpenLeaderboards()
	{
		GameCenterPlugin.ShowGameCenter(GameCenterPlugin.LEADERBOARD, 0);
	}
	
	static void ConfirmAuthenticated(bool authenticated)
	{
		if(authenticated)
		{
			connected = true;
		}
		else
		{
			connected = false;
		}
	}
}
