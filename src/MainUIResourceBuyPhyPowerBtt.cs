/*
 * Exchanges diamonds for physical power after confirmation. The cost is converted to a DInt in
 * Awake and cast back to int for the balance check, the debit and the analytics event.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIResourceBuyPhyPowerBtt : MainUIResourceBtt {
	public int diamondCost;
	public int phyPowerCount;

	DInt dc;

	void Awake(){
		dc = (DInt)diamondCost;
	}

	public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData){
		base.OnPointerClick(eventData);
		if(GameManager.archive.GetDiamond() < (int)dc ){
			ShowNoDiamondTip();
		}else{
			UIComfirmPanel.ShowMsg(LanguageUtil.GetUIValue(sureTipKey),OnSureEvent);
		}
	}
	void OnSureEvent(bool sure){
		if(sure){
			//用戶數據
			GameManager.archive.otherData.record.buyPhyPower ++;
			GameManager.archive.AddDiamond(-(int)dc );
			GameManager.archive.AddPhyPower(phyPowerCount);

			GAUtil.BuyPhyPower(phyPowerCount,(int)dc);
		}
	}
}
