/*
 * Buys a fixed pack of diamonds with real money. The diamond count is stored encoded in Awake and
 * decoded each time it is granted. In the Windows editor a click grants the diamonds at once. On
 * Android it starts the store purchase with the price and a label, and the callback either grants
 * the diamonds, adds them to totalBuyDiamond and refreshes the money display, or shows an error.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Syrivel.Utils;

/// <summary>
/// 批量购买钻石
/// </summary>
public class ThirdDiamondBuyBtt : MonoBehaviour, IPointerClickHandler {

	public float money;
	public int diamondCount;
	public string errorBuyTipKey = "buy.error";
	public string diamondTipKey = "diamond.add";
    private string rD;
	
	void Awake()
	{
		rD = SecurityUtil.EncodeConst(diamondCount +string.Empty);
	}
	
	int rDiamond
    {
        get
        {
            return int.Parse(SecurityUtil.DecodeConst(rD));
        }
    }
	
	public void OnPointerClick (PointerEventData eventData)
	{
		// A click does nothing on platforms other than these two.
		if(Application.platform == RuntimePlatform.WindowsEditor)
		{
			OnFinishBuy(true);
			Debug.Log("编辑环境下购买："+money);
		}else if(Application.platform == RuntimePlatform.Android)
		{
			UILoading.instance.Show(false);
			AndroidIapStore.ThirdBuy(money,diamondCount+"钻石",OnFinishBuy);
		}

	}
	
	void OnFinishBuy(bool value)
	{
		// The loading indicator is hidden on both success and failure.
		UILoading.instance.Show(false);
		if(value)
		{
			// The granted amount comes from the decoded copy, not directly from diamondCount.
			int money =rDiamond;
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(diamondTipKey)+money,FrameTipIcon.Happy);
			GameManager.archive.AddDiamond(money);
			GameManager.archive.totalBuyDiamond +=money;
			MainUIShopResourcePanel.instance.RefreshMoney();
		}else{
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(errorBuyTipKey));
		}
	}
}
