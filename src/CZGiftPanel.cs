/*
 * Paid gift panel granting diamonds, magic coins and two stacks of experience drugs. Buy checks
 * bag space, then either grants directly in the Windows editor or shows a loading overlay and
 * waits for the Android store to call OnFinishBuy.
 */
using UnityEngine;

public class CZGiftPanel : AbstratGiftPanel {
	
	public ExpDrugItem smallDrugPre;
	public ExpDrugItem bigDrugPre;
	
	public int billingIndex;
	
	public string buySuccessTipKey = "gift.buy.success";
	public string bagIsFullTipKey = "gift.bagIsFull";
	public string errorBuyTipKey = "buy.error";
	
	/// <summary>
	/// Defaults can be overridden in the inspector; on success the diamonds are added to the
	/// balance and also to totalBuyDiamond.
	/// </summary>
	public int diamond = 2500;
	public int magicCoin = 10;//修业币

	public int smallDrugCount = 10;
	public int bigDrugCount = 2;
	
	public override void Buy(){
		// Two slots: one for the small-drug stack and one for the big-drug stack.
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
		UILoading.instance.Show (false);
		if(value){
			GameManager.archive.AddDiamond(diamond);
			GameManager.archive.totalBuyDiamond +=diamond;
			GameManager.archive.AddPowerBean(magicCoin);
			
			ItemEntity smallDrug = new ItemEntity();
			smallDrug.itemName = smallDrugPre.itemName;
			smallDrug.newItem = true;
			// The whole smallDrugCount, 10 by default, goes into a single bag entry.
			smallDrug.SetCount(smallDrugCount);
			GameManager.archive.bag.AddItem(smallDrug);
			
			ItemEntity bigDrug = new ItemEntity();
			bigDrug.itemName = bigDrugPre.itemName;
			bigDrug.newItem = true;
			bigDrug.SetCount(bigDrugCount);
			GameManager.archive.bag.AddItem(bigDrug);
			
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(buySuccessTipKey),FrameTipIcon.Happy);
		}else{
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(errorBuyTipKey),FrameTipIcon.Sad);
		}
		// The panel closes after both success and failure.
		Hide ();
	}
	
	public override void Hide(){
		gameObject.SetActive (false);
	}
	
	public override void Show(){
		gameObject.SetActive (true);
	}
}
