/*
 * Fills a scroll list with one row per weapon from the tagged WeaponHandler and keeps a parallel
 * list of weapon ids, so a row index picks out the same weapon in the list, swords and weaponIds.
 * Update rewrites the name, cost and damage labels only when the selection changes.
 * PurchaseSelection looks the weapon up again by id and spends stored xp to unlock it.
 */
using System.Collections.Generic;

public class StoreItemsScript : UnityEngine.MonoBehaviour
{
	
	public UIListItem shopItem ;
	public SpriteText swordName ;
	
	public SpriteText cost ;
	public SpriteText stats ;
	public SpriteText detail ;
	
	public SpriteText xplabel ;
	
	private List<WeaponDescriptor> swords ;
	private UIScrollList list ;
	
	private List<int> weaponIds ;
	
	/// <summary>
	/// Compared by reference each frame, so the labels are rewritten only on the frame the
	/// selection changes.
	/// </summary>
	private IUIListObject lastSelectedItem ;
	
	private void  Start (){
		swords = new List<WeaponDescriptor>() ;
		
		xplabel.Text = UnityEngine.PlayerPrefs.GetInt("xp") + "xp" ;
		
		list = GetComponent<UIScrollList>() ;
	
		weaponIds = new List<System.Int32>() ;
	
		WeaponHandler handler = UnityEngine.GameObject.FindGameObjectWithTag("WeaponHandler").GetComponent<WeaponHandler>() ;
		List<WeaponDescriptor> allWeapons = handler.GetAllWeapons() ;
		
		swords.AddRange(allWeapons) ;
		
		for(var i = 0 ; i < swords.Count ; i++){
			UnityEngine.GameObject row = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(shopItem.gameObject) ;
			list.AddItem(row) ;
		
			list.GetItem(i).Text = swords[i].weapon.name ;
			
			// Ids are added in the same order as the rows, which lets IndexOf below map the
			// equipped weapon id back to its row.
			weaponIds.Add(swords[i].weaponIndex) ;
		}
		
		// Preselects the row of the equipped weapon.
		list.SetSelectedItem(weaponIds.IndexOf(UnityEngine.PlayerPrefs.GetInt("equippedWeapon"))) ;
	}
	
	private void  Update (){
		if(list.SelectedItem != lastSelectedItem){
			lastSelectedItem = list.SelectedItem ;
			
			int index = list.SelectedItem.Index ;
			
			if(index < swords.Count){
				swordName.Text = swords[index].weapon.name ;
				
				detail.Text = "Some shenagins about " + swords[index].weapon.name + "!!! And that is how the world of the greatest of greats began to begin!" ;
				cost.Text		= swords[index].cost + "xp" ;
				stats.Text		= swords[index].weapon.damage + " dmg" ;
			}
		}
	}
	
	public void  PurchaseSelection (){
		if(list.SelectedItem != null && list.SelectedItem.Text != ""){
		
			int id = weaponIds[list.SelectedItem.Index] ;
			
			WeaponHandler handler = UnityEngine.GameObject.FindGameObjectWithTag("WeaponHandler").GetComponent<WeaponHandler>() ;
			WeaponDescriptor found = handler.GetWeaponByID(id) ;
			
			// Buys only when stored xp covers the cost. For example, 300xp against a cost of 250
			// leaves 50xp and unlocks the weapon, while a cost of 400 changes nothing.
			if(UnityEngine.PlayerPrefs.GetInt("xp") >= found.cost){
				UnityEngine.PlayerPrefs.SetInt("xp" , UnityEngine.PlayerPrefs.GetInt("xp") - found.cost) ;
				xplabel.Text = UnityEngine.PlayerPrefs.GetInt("xp") + "xp" ;
				handler.UnlockWeapon(found.weaponIndex) ;
			}
			
		}
	}
	
}
