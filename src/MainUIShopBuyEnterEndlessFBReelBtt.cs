/*
 * Sells a reel item for diamonds with the same click, confirm and re-check flow as the potion
 * button. The cost is copied into a DInt in Awake, and every check and charge uses that copy, so
 * later changes to diamondCost have no effect. A new stack is built from the reel's name and the
 * count, and diamonds are charged only if the bag takes it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Syrivel.Utils;

public class MainUIShopBuyEnterEndlessFBReelBtt : MainUIResourceBtt
{

	public int diamondCost;
    private DInt dc;
	public BaseItem reelItem;
	public MainUIResourceBuySurePanel surePanel;
	public string bagFullTipKey = "bagIsFull";

    void Awake()
    {
        dc = diamondCost;
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        if (GameManager.archive.GetDiamond() < dc)
        {
            ShowNoDiamondTip();
        }
        else
        {
            surePanel.show(1, dc, OnSureBuy);
        }
    }

    void OnSureBuy(int count)
    {
        if (GameManager.archive.GetDiamond() < dc * count)
        {
            ShowNoDiamondTip();
        }
        else
        {
            ItemEntity reelItemEntity = new ItemEntity();
            reelItemEntity.itemName = reelItem.itemName;
            reelItemEntity.newItem = true;
            reelItemEntity.SetCount(count);
            if (GameManager.archive.bag.AddItem(reelItemEntity))
            {
                // Adds the number of reels bought, not the number of purchases.
                GameManager.archive.otherData.record.buyEFBReel += count;
                GameManager.archive.AddDiamond(-dc * count);
                GameManager.instance.TriggerArchiveBagChangeEvent();
            }
            else
            {
                FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(bagFullTipKey), FrameTipIcon.Embarrassed);
            }
        }
    }

}
