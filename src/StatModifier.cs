/*
 * Base for scoring rules that react to game events. Each Register method gets the event time and
 * an XPBooster to spawn rewards through. The defaults do nothing, so a subclass overrides only the
 * events it scores.
 */
using UnityEngine;

public abstract class StatModifier : MonoBehaviour 
{
	public virtual void RegisterKill(float time, int enemyType, int swipeID, XPBooster booster) {}
	
	public virtual void RegisterHit(float time, int enemyType, int swipeID, XPBooster booster) {}
	
	public virtual void RegisterHurt(float time, int enemyType, int swipeID, XPBooster booster) {}
	
	public virtual void RegisterBreakSword(float time, int enemyType, int swipeID, XPBooster booster) {}
	
	public virtual void RegisterSwordGrind(float time, int enemyType, float grindTime, int swipeID, XPBooster booster) {}
	
	public virtual void RegisterWaveComplete(float time, int wave, XPBooster booster) {}
	
	public virtual void RegisterPowerUse(float time, XPBooster booster) {}
}
