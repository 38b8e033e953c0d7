/*
 * Sells experience potions for diamonds. A click checks that the player can afford one potion,
 * then opens the confirmation panel with a starting count of one. The chosen count comes back to
 * OnSureBuy, which checks the total cost again and adds a new stack of that count to the bag. Only
 * after the bag accepts it are diamonds charged, the purchase recorded and the bag-change event
 * raised.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Syrivel.Utils;

public class MainUIResourceExpBtt : MainUIResourceBtt, IPointerClickHandler {

    public bool bigExpDrug;//是否为大型药水
    public MainUIResourceBuySurePanel surePanel;
    public string bagFullTipKey = "bagIsFull";

    public int diamondCost;
    [Tooltip("经验药水预制")]
    public ExpDrugItem expDrugPre;

    public override void OnPointerClick (PointerEventData eventData)
	{
		base.OnPointerClick(eventData);
		if(GameManager.archive.GetDiamond()<diamondCost)
		{
			ShowNoDiamondTip();
		}else{
			surePanel.show(1,diamondCost,OnSureBuy);
		}
	}

	void OnSureBuy(int count)
	{
		// Checked again because the count chosen on the panel multiplies the cost, e.g. 3 potions
		// at 50 diamonds need 150.
		if(GameManager.archive.GetDiamond()<diamondCost*count)
		{
			ShowNoDiamondTip();
		}else{
			ItemEntity expdrugEntity = new ItemEntity(expDrugPre);
			expdrugEntity.newItem = true;
			expdrugEntity.SetCount(count);
			// Diamonds are deducted only when the bag accepts the stack, so a full bag costs the
			// player nothing.
			if(GameManager.archive.bag.AddItem(expdrugEntity))
			{
				if(bigExpDrug)
				{
					GameManager.archive.otherData.record.buyBigExpDrug += 1;
				}else{
					GameManager.archive.otherData.record.buySmallExpDrug += 1;
				}
				GameManager.archive.AddDiamond(-diamondCost*count);
				GameManager.instance.TriggerArchiveBagChangeEvent();
				GAUtil.BuyExpDrug(expDrugPre.charactorLevelNeed,diamondCost*count,count);
				GameManager.archive.cj.BuyExp(expDrugPre.charactorLevelNeed,count);//对经验药水的升级处理，用户如果购买了比当前经验药水等级更高的经验药水则提前升级。
			}else{
				FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(bagFullTipKey),FrameTipIcon.Embarrassed);
			}
		}
	}
}
