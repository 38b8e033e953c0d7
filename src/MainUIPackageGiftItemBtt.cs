/*
 * Icon button for one gift item. A click opens the central item info panel and lights a frame.
 * Update turns the frame off once that panel closes or shows a different item.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MainUIPackageGiftItemBtt : MonoBehaviour,IPointerClickHandler {
	
	public SoundData sound;

	
	public Image icon;
	public Image shade;
	public BaseItem itemPre;

	public GameObject lightFrame;
	
	void Start(){
		icon.sprite = itemPre.icon;
		// The rarity shade is applied only to non-equipment, and only when a shade image is
		// assigned.
		if(shade!= null && itemPre.IsEquipment == false){
			shade.color = ItemInitUtil.GetShaderColor(itemPre.rarity);
		}
	}

	public void OnPointerClick(PointerEventData eventData){
		GlobalSoundManager.instance.PlaySound (sound);
		ShowItemInfo(itemPre);
		lightFrame.SetActive(true);
	}
	
	public void ShowItemInfo(BaseItem itemPre){
		ItemEntity entity = null;
		// Equipment is previewed as Legend rarity, the rarity that CQGiftPanel and JDGiftPanel
		// grant.
		if(itemPre.IsEquipment){
			entity = new ItemEntity();
			entity.itemName = itemPre.itemName;
			entity.SetRarity(RarityType.Legend);
		}else{
			entity = new ItemEntity();
			entity.itemName = itemPre.itemName;
			entity.SetCount(1);
		}
		MainUIItemManager.myInstance.ShowCentertemInfo(entity);
	}
	
	void Update(){
		if(lightFrame.activeSelf){
			// Matched by item name only, so another item with the same name also keeps the frame
			// lit.
			if(MainUIItemManager.myInstance.itemInfoPanel1.gameObject.activeSelf 
			   && MainUIItemManager.myInstance.itemInfoPanel1.itemEntity != null
			   && MainUIItemManager.myInstance.itemInfoPanel1.itemEntity.itemName == itemPre.itemName
			   ){
				//ok
			}else{
				lightFrame.SetActive(false);
			}
		}
	}
}
