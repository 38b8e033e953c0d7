/*
 * Sells a diamond pack through the iOS purchase manager, using store id pId and an index for
 * archive and promotion lookups. On iPhone a click first checks the login with the game server,
 * then OnSureBuy works out the diamonds and starts the store purchase, and OnFinishBuy receives a
 * result code. In the Windows editor and in Android debug builds, a click fakes the success code
 * directly. Start and Update choose between the first-purchase badge and the server promotion
 * bonus.
 */
using UnityEngine;
using Syrivel.Utils;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainUIResourceBuyDiamondBtt : MonoBehaviour,IPointerClickHandler {
	public const int FIRST_MUL = 2;

	public string pId;
	public int index;

	public int diamondCount;
	public Text priceLabel;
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
		rD = SecurityUtil.EncodeConst(diamondCount+"");
	}
	int rDiamond{
		get {
			return int.Parse(SecurityUtil.DecodeConst(rD));
		}
	}
	void Start(){
		string price = IOSIAPManager.instance.GetPrice(pId);
		// An empty price from the store manager leaves the label's existing text.
		if(price != string.Empty){
			priceLabel.text = price;	
		}
		if(GameManager.archive.otherData.HasBought(index)){
			firstRewardRoot.SetActive(false);
			if(ServerManger.instance.serverMsg != null && ServerManger.instance.serverMsg.serverInfo != null && ServerManger.instance.serverMsg.serverInfo.promotion ){
				pDiamond = ServerManger.instance.serverMsg.serverInfo.GetPromotionDiamond(index);
				Debug.Log("钻石:"+pDiamond);
				if(pDiamond > 0 ){
					rewardRoot.SetActive(true);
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
		}else{
			rewardRoot.SetActive(true);
			firstRewardRoot.SetActive(true);
			promotionDiamondText.gameObject.SetActive(false);
		}
	}
	public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData){
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			// In standalone mode a click on iPhone does nothing.
			if(!GameManager.standalone){
				CheckLogin();
			}
		}else if(Application.platform == RuntimePlatform.WindowsEditor){
			OnFinishBuy("0");
			Debug.Log("编辑环境下购买："+pId);
		}else if(Application.platform == RuntimePlatform.Android && Debug.isDebugBuild){
			OnFinishBuy("0");
			Debug.Log("安卓测试环境下购买："+pId);
		}
		
	}
	void CheckLogin(){
		UILoading.instance.Show(true);

		// Posts the username and device id to the checkLogin endpoint; the loading overlay stays
		// up until the reply handler runs.
		WWWForm param = new WWWForm();
		param.AddField("username",WWWNetwork.username);
		param.AddField("deviceId",GlobalUtil.GetDeviceId());
		
		WWWNetwork.instance.Connect(WWWUrlConst.SERVER_URL+"game/login/checkLogin",param,OnFinishCheckLogin);
	}
	void OnFinishCheckLogin(WWWWraper wp){
		if(wp.isDone){
			if(wp.error != null){
				UILoading.instance.Show(false);
				FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(errorConnectToServerTipKey),FrameTipIcon.Sad);
			}else{
				Debug.Log(wp.msg);
				// A confirmed login goes on to the purchase only on iPhone; on other platforms the
				// overlay is just hidden.
				if(wp.status){
					if(Application.platform == RuntimePlatform.IPhonePlayer){
						OnSureBuy(true);	
					}else{
						UILoading.instance.Show(false);
					}
				}else {
					UILoading.instance.Show(false);
					int code = wp.errorCode;
					switch(code){
						// Error code 9 opens the login-off frame and runs its check instead of
						// showing the generic connection tip.
						case 9:{
							
							LoginOffFrameManager.instance.Show();
							LoginOffFrameManager.instance.Check();
							break;
						}
						default :{
							FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(errorConnectToServerTipKey),FrameTipIcon.Sad);
							break;
						}
					}
				}
			}
		}else{
			UILoading.instance.Show(false);
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(errorConnectToServerTipKey),FrameTipIcon.Sad);
		}
	}
	void OnSureBuy(bool value){
		if(value){
			// The amount is worked out here and passed to the store manager. OnFinishBuy works it
			// out again, and that is the step that marks the first purchase and credits the
			// archive.
			int rd = rDiamond;
			if(!GameManager.archive.otherData.HasBought(index)){
				
				rd *= FIRST_MUL;
			}else{
				rd += pDiamond;
			}
			// A false return means the purchase did not start, so the overlay is hidden and the
			// cannot-buy tip is shown.
			if(IOSIAPManager.instance.BuyDiamond(pId,rd,OnFinishBuy)){
				UILoading.instance.Show(true);
			}else{
				UILoading.instance.Show(false);
				FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(cantBuyTipKey));
			}
		}
	}
	void OnFinishBuy(string code){
		UILoading.instance.Show(false);
		// Code "0" is success; for example, a 60 pack gives 120 the first time and 60 plus
		// pDiamond afterwards. Code "5" shows the check-again tip with 4 as the extra argument,
		// and any other code shows the generic error.
		if(code == "0"){
			int rd = rDiamond;
			if(!GameManager.archive.otherData.HasBought(index)){
				
				rd *= FIRST_MUL;
				GameManager.archive.otherData.Buy(index);
			}else{
				rd += pDiamond;
			}
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(diamondTipKey)+rd,FrameTipIcon.Happy);
			GameManager.archive.AddDiamond(rd);
			GameManager.archive.totalBuyDiamond+=rd;
			MainUIShopResourcePanel.instance.RefreshMoney();
		}else if(code == "5"){
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(needCheckAgainTipKey),FrameTipIcon.Sad,4);
		}else{
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(errorBuyTipKey));
		}
	}
	void Update(){
		// Replaces the first-purchase badge with the promotion display once the pack counts as
		// bought while the button is visible.
		if(rewardRoot.activeSelf && firstRewardRoot.activeSelf && GameManager.archive.otherData.HasBought(index) ){
			firstRewardRoot.SetActive(false);
			if(ServerManger.instance.serverMsg != null && ServerManger.instance.serverMsg.serverInfo != null && ServerManger.instance.serverMsg.serverInfo.promotion ){
				pDiamond = ServerManger.instance.serverMsg.serverInfo.GetPromotionDiamond(index);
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
