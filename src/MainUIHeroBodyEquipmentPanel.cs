/*
 * Panel of equipment slot buttons for the current hero; its Show and Hide do nothing.
 */
using UnityEngine;

public class MainUIHeroBodyEquipmentPanel : MainUIPanel {
	private MainUIHeroBodyItemBtt[] allItemBtts;
	
	public override void Show(){
		
	}
	
	public override void Hide(){
		
	}
	
	/// <summary>
	/// Collects slot buttons, inactive ones included; must run before Render or GetBtt.
	/// </summary>
	public override void Init(){
		allItemBtts = GetComponentsInChildren<MainUIHeroBodyItemBtt>(true);
	}
	
	public void Render(){
		for(int i=0;i<allItemBtts.Length;i++){
			allItemBtts[i].SetItem(MainUIHeroPanel.instance.currentHero.GetItem( allItemBtts[i].itemType));
		}
	}
	
	/// <summary>
	/// Returns the first slot of the given type, or null if none matches.
	/// </summary>
	public MainUIHeroBodyItemBtt GetBtt(ItemType itemType){
		MainUIHeroBodyItemBtt result = null;
		for(int i=0;i<allItemBtts.Length;i++){
			if(allItemBtts[i].itemType == itemType){
				result = allItemBtts[i];
				break;
			}
		}
		return result;
	}
}
