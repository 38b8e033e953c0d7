/*
 * Paid gift panel granting diamonds, magic coins and three item stacks (slot gems, big experience
 * drugs and posy items). The items are granted after the Android store confirms payment, or
 * directly in the Windows editor.
 */
using UnityEngine;
public class HHGiftPanel :AbstratGiftPanel {
	
	public ItemAddSlotGem addSlotGemPre;
	public ItemPosy posyPre;
	public ExpDrugItem bigDrugPre;//12
	
	public int billingIndex;
	
	public string buySuccessTipKey = "gift.buy.success";
	public string bagIsFullTipKey = "gift.bagIsFull";
	public string errorBuyTipKey = "buy.error";
	
	public int diamond = 4000;
	public int magicCoin = 30;
	public int addSlotCount = 3;
	public int posyCount = 2;
	public int bigDrugCount = 12;
	
	public override void Buy(){
		// Three slots, one for each stack added in OnFinishBuy.
		if(GameManager.archive.bag.HasSpace(3)){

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
			// With the defaults, 4000 diamonds go to the balance, 4000 are added to
			// totalBuyDiamond, and 30 magic coins are granted.
			GameManager.archive.AddDiamond(diamond);
			GameManager.archive.totalBuyDiamond +=diamond;
			GameManager.archive.AddPowerBean(magicCoin);
			
			// Each stack is one bag entry whose count comes from its matching field, for example 3
			// slot gems, 12 big drugs and 2 posy items.
			ItemEntity addSlotGem = new ItemEntity();
			addSlotGem.itemName = addSlotGemPre.itemName;
			addSlotGem.newItem = true;
			addSlotGem.SetCount(addSlotCount);
			GameManager.archive.bag.AddItem(addSlotGem);
			
			ItemEntity bigDrug = new ItemEntity();
			bigDrug.itemName = bigDrugPre.itemName;
			bigDrug.newItem = true;
			bigDrug.SetCount(bigDrugCount);
			GameManager.archive.bag.AddItem(bigDrug);
			
			ItemEntity posy = new ItemEntity();
			posy.itemName = posyPre.itemName;
			posy.newItem = true;
			posy.SetCount(posyCount);
			GameManager.archive.bag.AddItem(posy);
			
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(buySuccessTipKey),FrameTipIcon.Happy);
		}else{
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(errorBuyTipKey),FrameTipIcon.Sad);
		}
		// Hidden after either outcome.
		Hide ();
	}
}
