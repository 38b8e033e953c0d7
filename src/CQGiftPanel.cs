/*
 * Gift panel that, once paid for, adds each prefab in itemPres to the bag as a new Legend-rarity
 * item and marks the gift bought in signData.cqGift.
 */
using UnityEngine;
public class CQGiftPanel : AbstratGiftPanel {
	
	public int billingIndex;
	
	public string buySuccessTipKey = "gift.buy.success";
	public string bagIsFullTipKey = "gift.bagIsFull";
	public string errorBuyTipKey = "buy.error";
	public BaseItem[] itemPres = new BaseItem[8];
	
	public override void Buy(){
		// Needs one free slot per granted item; itemPres defaults to 8 entries, matching this
		// check.
		if(GameManager.archive.bag.HasSpace(8)){
			// In the Windows editor the store is skipped and the purchase counts as successful.
			if(Application.platform == RuntimePlatform.WindowsEditor){
				OnFinishBuy(true);
			}else{
				UILoading.instance.Show(true);
				AndroidIapStore.Buy(billingIndex,OnFinishBuy);
			}

		}else{
			FrameTip.instance.ShowMsg("至少需要8个空格背包！",FrameTipIcon.Sad);
		}
		
	}
	
	/// <summary>
	/// Store callback that clears the loading overlay and hides the panel whether the payment
	/// succeeded or not.
	/// </summary>
	protected virtual void OnFinishBuy(bool value){
		UILoading.instance.Show (false);
		
		if(value){
			for(int i=0;i<itemPres.Length;i++){
				ItemEntity itemEntity = new ItemEntity();
				itemEntity.itemName = itemPres[i].itemName;
				itemEntity.newItem = true;
				itemEntity.SetRarity(RarityType.Legend);
				GameManager.archive.bag.AddItem(itemEntity);
			}
			GameManager.archive.otherData.signData.cqGift = true;
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(buySuccessTipKey),FrameTipIcon.Happy);
		}else{
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(errorBuyTipKey),FrameTipIcon.Sad);
		}
		Hide();
	}
}
