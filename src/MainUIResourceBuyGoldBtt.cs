/*
 * Exchanges a fixed diamond cost for a fixed gold amount after confirmation. It records the
 * purchase count, notifies bag listeners and logs an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIResourceBuyGoldBtt : MainUIResourceBtt {
	public int diamondCost;
	public int goldCount;

	public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData){
		base.OnPointerClick(eventData);
		if(GameManager.archive.GetDiamond() < diamondCost ){
			ShowNoDiamondTip();
		}else{
			UIComfirmPanel.ShowMsg(LanguageUtil.GetUIValue(sureTipKey),OnSureEvent);
		}
	}
	/// <summary>
	/// Runs for both answers of the confirm panel but acts only on yes.
	/// </summary>
	void OnSureEvent(bool sure){
		if(sure){
			//用戶數據
			GameManager.archive.otherData.record.buyGold ++;

			GameManager.archive.AddDiamond(-diamondCost);
			GameManager.archive.AddGold(goldCount);
			GameManager.instance.TriggerArchiveBagChangeEvent();

			//GA事件
			GAUtil.BuyGoldUseDiamondint(goldCount,diamondCost);
		}
	}
}
