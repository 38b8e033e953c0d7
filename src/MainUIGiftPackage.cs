/*
 * Configurable gift package. Buy requires one bag slot per gifts entry and starts the Android
 * store purchase. OnFinishBuy then grants optional diamonds, magic coins, a hero and a player
 * skill, and adds every gift entry to the bag. GiftItemEntity pairs an item prefab with a stack
 * count.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainUIGiftPackage : MonoBehaviour {
	
	public string buySuccessTipKey = "gift.buy.success";
	public string bagIsFullTipKey = "gift.bagIsFull";
	public string errorBuyTipKey = "buy.error";
	
	public int billingIndex;
	
	public int diamond;
	public int magicCoin;
	public BaseCharactor heroPre;
	public ABasePlayerSkill pskillPre;
	
	public List<GiftItemEntity> gifts = new List<GiftItemEntity>();
	
	/// <summary>
	/// Equipment is built from the prefab; other items get only a name and a count of 1 for
	/// display.
	/// </summary>
	public void ShowItemInfo(BaseItem itemPre){
		ItemEntity entity = null;
		if(itemPre.IsEquipment){
			entity = new ItemEntity(itemPre);
		}else{
			entity = new ItemEntity();
			entity.itemName = itemPre.itemName;
			entity.SetCount(1);
		}
		MainUIItemManager.myInstance.ShowCentertemInfo(entity);
	}
	
	public void Buy(){
		// There is no editor shortcut here, so the store is always called.
		if(GameManager.archive.bag.HasSpace(gifts.Count)){
			UILoading.instance.Show(true);
			AndroidIapStore.Buy(billingIndex,OnFinishBuy);
		}else{
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(bagIsFullTipKey),FrameTipIcon.Sad);
		}
	}
	
	protected virtual void OnFinishBuy(bool value){
		UILoading.instance.Show (false);
		// On failure only an error tip is shown and the panel stays open.
		if(value == false){
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(errorBuyTipKey));
		}else{
			// Zero or negative amounts are skipped, so a package can leave out either currency.
			if(diamond > 0){
				GameManager.archive.AddDiamond(diamond);
			}
			if(magicCoin > 0){
				GameManager.archive.AddPowerBean(magicCoin);
			}
			//绑定英雄
			if(heroPre!= null){
				// An existing hero is only unlocked; a missing one is created at level 1 and
				// added.
				HeroEntity heroEntity = GameManager.archive.GetHero(heroPre.charactorName);
				if(heroEntity != null){
					heroEntity.locked = false;
				}else{
					heroEntity = new HeroEntity(heroPre);
					heroEntity.level = 1;
					heroEntity.locked = false;
					GameManager.archive.AddHero(heroEntity);
				}
			}
			if(pskillPre != null){
				PlayerSkillEntity pskillEntity = GameManager.archive.GetPskill(pskillPre.skillName);
				if(pskillEntity != null){
					pskillEntity.locked = false;
				}else{
					// New player skills start at level 0, unlike new heroes at level 1.
					pskillEntity = new PlayerSkillEntity();
					pskillEntity.skillName  = pskillPre.skillName;
					pskillEntity.level = 0;
					pskillEntity.locked = false;
					GameManager.archive.AddPSkill(pskillEntity);
				}
			}
			for(int i=0;i<gifts.Count;i++){
				// Equipment entries ignore count and add one item; other entries add a single
				// stack of count.
				if(gifts[i].item.IsEquipment){
					ItemEntity itemEntity = new ItemEntity(gifts[i].item);
					GameManager.archive.bag.AddItem(itemEntity);
				}else{
					ItemEntity itemEntity = new ItemEntity();
					itemEntity.itemName = gifts[i].item.itemName;
					itemEntity.SetCount(gifts[i].count);
					GameManager.archive.bag.AddItem(itemEntity);
				}
			}
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(buySuccessTipKey),FrameTipIcon.Happy);
			Hide();
		}
	}
	
	public virtual void Hide(){
		gameObject.SetActive(false);
	}
	
	public void Show(){
		gameObject.SetActive(true);
	}
}

[System.Serializable]
public class GiftItemEntity{
	public int count;
	public BaseItem item;
}
