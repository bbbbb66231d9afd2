/*
 * Keeps the run's score, applies the current multiplier to each boost, and shows queued popup
 * texts one at a time while counting the displayed score up toward the real total. Three parallel
 * lists (text, size, color) form the popup queue, so they must always be added to and removed from
 * together. Update spawns a popup from the front of the queue at most every 0.4 s. The queue lists
 * exist only after Start, so earlier calls still add score but queue no popup.
 */
using System.Collections.Generic;

public class XPBooster : UnityEngine.MonoBehaviour
{
	private static XPBooster instance ;
	
	public UnityEngine.GameObject boostItem ;
	
	private float nextScoreIncrement = 0.0f ;
	
	/// <summary>
	/// score is the true total. currentScore is what the label shows, and it lags behind score.
	/// </summary>
	private long score ;
	
	private long currentScore ;
	
	public SpriteText scoreText ;
	public SpriteText multiplier ;
	
	public SpriteText scoreMainText ;
	
	private List<System.Single> sizes ;
	private List<System.String> queue ;
	private List<UnityEngine.Color> colors ;
	private List<UnityEngine.GameObject> createdText ;
	
	private int scoreMultiplier = 1 ;
	
	private float nextTextAt = 0 ;
	
	private float startX ;
	
	private void  Start (){
		queue = new List<System.String>() ;
		sizes = new List<System.Single>() ;
		colors = new List<UnityEngine.Color>() ;
		createdText = new List<UnityEngine.GameObject>() ;
		instance = this ;
		
		ClearMultiplier() ;
	}
	
	public int  GetScoreMultipler (){
		return scoreMultiplier ;
	}
	
	private void  Update (){
		if(UnityEngine.Application.isEditor && UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Semicolon)){
			SpawnBoost("CHEATER" , 50000) ;
		}
		
		// Drops entries already destroyed by their 2-second timer, so the clear loop in SpawnText
		// sees only live objects.
		createdText.RemoveAll(obj=>(obj==null));
		
		if(UnityEngine.Application.isEditor && UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.T)){
			UnityEngine.PlayerPrefs.SetInt("eternalModeText" , UnityEngine.PlayerPrefs.GetInt("eternalModeText" , 1) == 1 ? 0 : 1) ;
		}
		
		if(queue.Count > 0 && UnityEngine.Time.time > nextTextAt){
			
			
			// With eternalModeText set to 0 the popup is skipped, but the entry is still dequeued,
			// so the queue keeps draining.
			if(UnityEngine.PlayerPrefs.GetInt("eternalModeText" , 1) == 1){
				UnityEngine.GameObject newBoosted = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(boostItem) ;
				newBoosted.transform.parent = transform ;
				newBoosted.transform.localPosition = boostItem.transform.localPosition ;
				newBoosted.transform.localRotation = boostItem.transform.localRotation ;
				newBoosted.transform.localScale = new UnityEngine.Vector3(1 , 1 , 1) * sizes[0] ;
				newBoosted.GetComponent<SpriteText>().Color = colors[0] ;
				newBoosted.GetComponent<SpriteText>().Text = queue[0] ;
				
				// Size-2 popups also turn on and animate the child lens flare.
				if(sizes[0] == 2){
					UnityEngine.LensFlare flare = newBoosted.GetComponentInChildren<UnityEngine.LensFlare>() ;
					flare.enabled = true ;
					flare.animation.Play() ;
				}
				
				createdText.Add(newBoosted) ;
				
				UnityEngine.Object.Destroy(newBoosted , 2.0f) ;
			}
			
			nextTextAt = UnityEngine.Time.time + 0.4f ;
			
			queue.RemoveAt(0) ;
			sizes.RemoveAt(0) ;
			colors.RemoveAt(0) ;
			
			
		}
		
		
		if(currentScore < score && UnityEngine.Time.time > nextScoreIncrement){
			// Each step adds a tenth of the remaining gap, never less than 50 and never past
			// score. For example, counting from 0 toward 1000 goes 100, 190, 271, and so on,
			// ending in steps of 50.
			currentScore = System.Math.Min(currentScore + System.Math.Max(50 , (score - currentScore) / 10) , score) ;
			long cap = PlayerStats.GetPlayerStats().GetScoreCap() ;
			// Above the PlayerStats cap, the shown score is held at the cap and all three labels
			// fade to 20% alpha.
			if(currentScore > cap){
				currentScore = cap ;
				
				if(scoreMainText){
					scoreMainText.Color = new UnityEngine.Color(1 , 1 , 1 , 0.2f) ;
					scoreText.Color		= new UnityEngine.Color(1 , 1 , 1 , 0.2f) ;
					multiplier.Color	= new UnityEngine.Color(1 , 1 , 1 , 0.2f) ;
				}
			}else if(scoreMainText){
				scoreMainText.Color = new UnityEngine.Color(1 , 1 , 1 , 1.0f) ;
				scoreText.Color		= new UnityEngine.Color(1 , 1 , 1 , 1.0f) ;
				multiplier.Color	= new UnityEngine.Color(1 , 1 , 1 , 1.0f) ;
			}
			
			// Steps are spaced 0.05 s apart, so the count-up makes at most about 20 steps per
			// second.
			nextScoreIncrement = UnityEngine.Time.time + 0.05f ;
			if(scoreText){
				scoreText.Text = currentScore.ToString("n0") ;
			}
		}
	}
	
	public void SpawnBoost(string text , int amount){
		SpawnBoost(text , amount , UnityEngine.Color.white , 1.0f) ;
	}
	
	public void SpawnBoost(string text , int amount , UnityEngine.Color fontColor , float size){
		// The multiplier applies to score only; the popup shows the unmultiplied amount.
		score += amount * scoreMultiplier ;
		
		if(queue != null){
			queue.Add(text + " " + amount) ;
			sizes.Add(size) ;
			colors.Add(fontColor) ;
		}
		
		PlayerStats.GetPlayerStats().SetScore(score) ;
	}
	
	public void  ClearMultiplier (){
		scoreMultiplier = 1 ;
		
		if(multiplier){
			multiplier.Text = "" ;
		}
	}
	
	public void  SpawnText ( string text  ,   float size  ,   bool clear  ,   UnityEngine.Color color  ){
		
		if(queue != null){
			// With clear set, pending entries are discarded and popups already on screen are
			// destroyed before this text is queued.
			if(clear){
				queue.Clear() ;
				sizes.Clear() ;
				colors.Clear() ;
				foreach(UnityEngine.GameObject obj in createdText){
					if(obj)UnityEngine.Object.Destroy(obj) ;
				}
			}
			
			queue.Add(text) ;
			sizes.Add(size) ;
			colors.Add(color) ;
		}
	}
	
	public void  SpawnMultiplierBoost ( string text  ,   int amount  ){
		
		// Does nothing while this object is inactive.
		if(gameObject.active){
			
			// Replaces the multiplier rather than stacking on it; ClearMultiplier resets it to 1.
			scoreMultiplier = amount ;
			
			if(queue != null){
				queue.Add(text + " x" + amount) ;
				sizes.Add(1) ;
				colors.Add(UnityEngine.Color.white) ;
			}
			
			
			if(multiplier){
				multiplier.Text = "x" + amount ;
				
				
			}
			
		}
		
	}
	
}
