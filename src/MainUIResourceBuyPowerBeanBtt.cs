/*
 * Sells power beans in multiples. A click opens the quantity panel with the per-unit amount and
 * cost, and OnSureBuy charges for the chosen count.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIResourceBuyPowerBeanBtt : MainUIResourceBtt {
	public int diamondCost;
	public int powerBeanCount;
	public MainUIResourceBuySurePanel surePanel;
	public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData){
		base.OnPointerClick(eventData);
		if(GameManager.archive.GetDiamond() < diamondCost ){
			ShowNoDiamondTip();
		}else{
			surePanel.show(powerBeanCount,diamondCost,OnSureBuy);
		}
	}
	//多个一起买
	void OnSureBuy(int count){
		// Rechecks the total: for example, a count of 3 at cost 5 needs 15 diamonds and grants 3
		// times powerBeanCount.
		if(GameManager.archive.GetDiamond() < diamondCost * count){
			ShowNoDiamondTip();
		}else{
			//用戶數據
			GameManager.archive.otherData.record.buyMagicBean ++;
			GameManager.archive.AddDiamond(-diamondCost*count);
			GameManager.archive.AddPowerBean(powerBeanCount*count);
			//GA事件
			GAUtil.BuyMagicBean(powerBeanCount*count,diamondCost*count);
		}
	}
}
