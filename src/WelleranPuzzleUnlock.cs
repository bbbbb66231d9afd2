/// <summary>
/// Pauses the game and opens a panel with the touch keyboard so the player can type a password.
/// Typing the fixed word records the unlock in cloud data, equips the descriptor's weapon and loads
/// the next scene. OpenDialog does nothing once that weapon's unlock key exists. While the puzzle
/// is open, Update mirrors the typed text into pwField and replays a shake animation when the
/// keyboard closes, then every two seconds after that.
/// </summary>
public class WelleranPuzzleUnlock : UnityEngine.MonoBehaviour
{
	
	private string puzzleText = "" ;
	public SpriteText pwField ;
	
	public WeaponDescriptor descriptor ;
	
	public UIInteractivePanel panel ;
	
	private UnityEngine.TouchScreenKeyboard keyboard ;
	
	public CinematicScript cinematic ;
	
	private bool onPuzzle = false ;
	
	private float lastShake = float.NegativeInfinity ;
	
	public void  OpenDialog (){
		if(JCloudData.HasKey("weaponUnlock" + descriptor.weaponIndex))return ;
		
		
		
		// Stays at 0 until ForwardButton restores it.
		UnityEngine.Time.timeScale = 0 ;
		
		onPuzzle = true ;
		panel.BringIn() ;

		
		
		
	    UnityEngine.TouchScreenKeyboard.hideInput=true;
	    keyboard = UnityEngine.TouchScreenKeyboard.Open(puzzleText, UnityEngine.TouchScreenKeyboardType.Default, false , false) ;
		
	}
	
	private void  Unlock (){
		JCloudData.SetInt("weaponUnlock" + descriptor.weaponIndex , 0) ;
		UnityEngine.PlayerPrefs.SetInt("equippedWeapon" , descriptor.weaponIndex) ;
		UnityEngine.PlayerPrefs.SetString("toLoad" , "sword_sphere") ;
		UnityEngine.Application.LoadLevel("loadingscene") ;
	}
	
	private void  Update (){
		if(onPuzzle){
			if(keyboard != null){
				
				// Caps input at 20 characters by trimming the keyboard's own text.
				if(keyboard.text.Length > 20){
					keyboard.text = keyboard.text.Substring(0 , 20) ;
				}
				
			
				puzzleText = keyboard.text ;
				pwField.Text = "-" + keyboard.text + "-" ;
				
				// The check is case-insensitive because the text goes through ToLower.
				if(keyboard.text.ToLower() == "merimna"){
					Unlock() ;
				}
				
				if(keyboard.done || !keyboard.active){
					keyboard = null ;
					lastShake = UnityEngine.Time.realtimeSinceStartup ;
					ShakeText() ;
				}
			}else{
				// Uses realtimeSinceStartup because timeScale is 0 while the puzzle is open, and
				// Time.time would not advance.
				if(UnityEngine.Time.realtimeSinceStartup-lastShake > 2.0f){
					lastShake = UnityEngine.Time.realtimeSinceStartup ;
					ShakeText() ;
				}
			}
		}
	}
	
	private void  ShakeText (){
		pwField.GetComponent<AnimateInRealTime>().Reset() ;
		pwField.GetComponent<AnimateInRealTime>().play = true ;
	}
	
	/// <summary>
	/// Closes the puzzle and restores timeScale if it is open; otherwise passes control on to the
	/// cinematic.
	/// </summary>
	public void  ForwardButton (){
		if(onPuzzle){
			UnityEngine.Time.timeScale = 1 ;
			onPuzzle = false ;
			panel.Dismiss() ;
		}else{
			cinematic.Done() ;
		}
	}
}
