/*
 * Newbie gift panel. After payment, or directly in the Windows editor, it grants diamonds, magic
 * coins, a hero, one item and a small-drug stack. It then sets noobGift to 2 so that XSGiftBtt
 * stops offering the gift.
 */
using UnityEngine;

public class XSGiftPannel : AbstratGiftPanel {
	public BaseCharactor heroPre;
	public BaseItem itemPre;
	public ExpDrugItem smallDrugPre;
	
	public int billingIndex;
	
	public string buySuccessTipKey = "gift.buy.success";
	public string bagIsFullTipKey = "gift.bagIsFull";
	public string errorBuyTipKey = "buy.error";
	
	public int diamond= 1000;
	public int magicCoin = 3;
	public int smallDrugCount = 5;

	public override void Buy(){
		// Two slots: one for the item from itemPre and one for the drug stack; the hero does not
		// use a bag slot.
		if(GameManager.archive.bag.HasSpace(2)){
			if(Application.platform == RuntimePlatform.WindowsEditor){
				OnFinishBuy(true);
			}else{
				UILoading.instance.Show(true);
				AndroidIapStore.Buy(billingIndex,OnFinishBuy);
			}
			
		}else{
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(bagIsFullTipKey),FrameTipIcon.Sad);
		}
	}
	
	protected virtual void OnFinishBuy(bool value){
		UILoading.instance.Show(false);
		if(value){
			GameManager.archive.AddDiamond(diamond);
			GameManager.archive.totalBuyDiamond +=diamond;
			GameManager.archive.AddPowerBean(magicCoin);
			
			// An owned hero is only unlocked; otherwise a new one is added at level 1.
			HeroEntity heroEntity = GameManager.archive.GetHero(heroPre.charactorName);
			if(heroEntity != null){
				heroEntity.locked = false;
			}else{
				heroEntity = new HeroEntity(heroPre);
				heroEntity.level = 1;
				heroEntity.locked = false;
				GameManager.archive.AddHero(heroEntity);
			}
			
			ItemEntity itemEntity = new ItemEntity(itemPre);
			GameManager.archive.bag.AddItem(itemEntity);
			
			ItemEntity smallDrug = new ItemEntity();
			smallDrug.itemName = smallDrugPre.itemName;
			smallDrug.newItem = true;
			smallDrug.SetCount(smallDrugCount);
			GameManager.archive.bag.AddItem(smallDrug);
	
			// Set only on success, so a failed payment leaves the offer open.
			GameManager.archive.otherData.signData.noobGift = 2;
			
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(buySuccessTipKey),FrameTipIcon.Happy);
		}else{
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(errorBuyTipKey),FrameTipIcon.Sad);
		}
		Hide ();
	}
	
	public override void Hide(){
		gameObject.SetActive (false);
	}
	
	public override void Show(){
		gameObject.SetActive (true);
	}
}
