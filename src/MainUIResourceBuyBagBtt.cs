/*
 * Buys one more bag page for diamonds, priced from the current page count and the configured bag
 * constants.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIResourceBuyBagBtt : MainUIResourceBtt {
	public Text costText;
	void Start(){
		costText.text = nowCost+"";
	}
	public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData){
		base.OnPointerClick(eventData);
		if(GameManager.archive.GetDiamond() < nowCost ){
			ShowNoDiamondTip();
		}else{
			UIComfirmPanel.ShowMsg(LanguageUtil.GetUIValue(sureTipKey),OnSureEvent);
		}
	}
	void OnSureEvent(bool sure){
		if(sure){
			// The cost is captured before pageCount++, so the charge and the analytics event use
			// the old page's price. The label is then recomputed for the next page.
			int buyCount = nowCost;
			GameManager.archive.AddDiamond(-buyCount);
			GameManager.archive.bag.pageCount++;
			costText.text = nowCost+"";

			GAUtil.BuyBagPage(GameManager.archive.bag.pageCount,buyCount);
		}
	}
	int nowCost{
		get {
			int page = GameManager.archive.bag.pageCount;
			// Example: page 2, bagB 2, bagA 10 and bagC 5 give (int)(4*10)+5 = 45.
			return (int)(Mathf.Pow(page,GameInitConfigUtil.config.bagB) * GameInitConfigUtil.config.bagA) + GameInitConfigUtil.config.bagC;
		}
	}
}
