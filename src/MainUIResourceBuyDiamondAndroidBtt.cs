/*
 * Sells a diamond pack through the Android store, keyed by productIndex. Start and Update choose
 * between a first-purchase bonus badge and a server-driven promotion bonus for the pack.
 * OnFinishBuy grants the diamonds, marks the first purchase in the archive and refreshes the
 * shop's money display. In the Windows editor a click skips the store and reports success
 * directly.
 */
using UnityEngine;
using Syrivel.Utils;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainUIResourceBuyDiamondAndroidBtt : MonoBehaviour , IPointerClickHandler{
	public const int FIRST_MUL = 2;

	public int productIndex;

	public int diamondCount;
	public GameObject rewardRoot;
	public GameObject firstRewardRoot;
	public Text promotionDiamondText;

	int pDiamond;
	string rD;

	public string sureBuyTipKey = "buy.sure";
	public string errorBuyTipKey = "buy.error";
	public string diamondTipKey = "diamond.add";
	public string promotionLableKey = "buy.promotion.lable";
	public string cantBuyTipKey = "buy.forbird";
	public string needCheckAgainTipKey = "buy.needCheckAgain";
	public string errorConnectToServerTipKey = "error.connect.server";

	void Awake(){
		// The pack size is kept only in encoded form and decoded to an int on each rDiamond read.
		rD = SecurityUtil.EncodeConst(diamondCount+"");
	}
	int rDiamond{
		get {
			return int.Parse(SecurityUtil.DecodeConst(rD));
		}
	}
	void Start(){
		if(GameManager.archive.otherData.HasBought(productIndex)){
			firstRewardRoot.SetActive(false);
			// The promotion bonus is looked up only once the pack has been bought; before that,
			// the first-purchase badge is shown instead.
			if(ServerManger.instance.serverMsg != null && ServerManger.instance.serverMsg.serverInfo != null && ServerManger.instance.serverMsg.serverInfo.promotion ){
				pDiamond = ServerManger.instance.serverMsg.serverInfo.GetPromotionDiamondByIndex(productIndex);
				Debug.Log("钻石:"+pDiamond);
				if(pDiamond > 0 ){
					rewardRoot.SetActive(true);
					promotionDiamondText.gameObject.SetActive(true);
					promotionDiamondText.text = LanguageUtil.GetUIValue(promotionLableKey)+pDiamond;
				}else{
					// A non-positive bonus is stored as 0, so OnFinishBuy adds nothing for it.
					pDiamond = 0;
					rewardRoot.SetActive(false);
					promotionDiamondText.gameObject.SetActive(false);
				}
			}else{
				rewardRoot.SetActive(false);
				promotionDiamondText.gameObject.SetActive(false);
			}
		}else{
			rewardRoot.SetActive(true);
			firstRewardRoot.SetActive(true);
			promotionDiamondText.gameObject.SetActive(false);
		}
	}
	public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData){
		if(Application.platform == RuntimePlatform.WindowsEditor){
			OnFinishBuy(true);
			Debug.Log("编辑环境下购买："+productIndex);
		}else if(Application.platform == RuntimePlatform.Android){
			UILoading.instance.Show(false);
			AndroidIapStore.Buy(productIndex,OnFinishBuy);
		}
	}
	void OnFinishBuy(bool value){
		UILoading.instance.Show(false);
		if(value){
			int rd = rDiamond;
			// The first purchase doubles the pack and records it; later purchases add the
			// promotion bonus instead. Example: a 60 pack grants 120 the first time, and 70
			// afterwards with a 10 bonus.
			if(!GameManager.archive.otherData.HasBought(productIndex)){
				
				rd *= FIRST_MUL;
				GameManager.archive.otherData.Buy(productIndex);
			}else{
				rd += pDiamond;
			}
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(diamondTipKey)+rd,FrameTipIcon.Happy);
			GameManager.archive.AddDiamond(rd);
			// totalBuyDiamond includes the bonus, and MainUIPetCard compares it against pet unlock
			// thresholds.
			GameManager.archive.totalBuyDiamond+=rd;
			MainUIShopResourcePanel.instance.RefreshMoney();
		}else{
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(errorBuyTipKey));
		}
	}
	void Update(){
		// Catches a first purchase made while this button is showing. Once HasBought turns true,
		// the first-purchase badge is dropped and the same promotion display as in Start is
		// applied; the badge check means this happens once.
		if(rewardRoot.activeSelf && firstRewardRoot.activeSelf && GameManager.archive.otherData.HasBought(productIndex) ){
			firstRewardRoot.SetActive(false);
			if(ServerManger.instance != null && ServerManger.instance.serverMsg != null && ServerManger.instance.serverMsg.serverInfo != null && ServerManger.instance.serverMsg.serverInfo.promotion ){
				pDiamond = ServerManger.instance.serverMsg.serverInfo.GetPromotionDiamondByIndex(productIndex);
				if(pDiamond > 0 ){
					promotionDiamondText.gameObject.SetActive(true);
					promotionDiamondText.text = LanguageUtil.GetUIValue(promotionLableKey)+pDiamond;
				}else{
					pDiamond = 0;
					rewardRoot.SetActive(false);
					promotionDiamondText.gameObject.SetActive(false);
				}
			}else{
				rewardRoot.SetActive(false);
				promotionDiamondText.gameObject.SetActive(false);
			}
		}
	}
}
