/*
 * Reel shop entry. It builds a one-count display entity from the reel prefab and shows it in the
 * shop info panel on click; on purchase it asks for confirmation before adding the reels to the
 * bag and taking diamonds. A static currentBtt shared by all entries keeps one light border on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 卷轴商店的按钮脚本
/// </summary>
public class MainUIShopReelItemBtt : MonoBehaviour, IPointerClickHandler
{
    public SoundData clickSound;
    public GameObject lightBorder;
    public Image icon;
    public Image shade;

    /// <summary>
    /// 卷轴的预制
    /// </summary>
    public CallChaItemReel itemPre;
    private ItemEntity _item;

    /// <summary>
    /// 钻石不足提示内容键
    /// </summary>
    public string noDiamondTipKey = "noDiamond";

    /// <summary>
    /// 背包已满提示键
    /// </summary>
    public string bagIsFullTipKey = "bagIsFull";

    void Start()
    {
        // Display-only entity; each purchase creates its own entity in OnSureBuy.
        _item = new ItemEntity();
        _item.SetCount(1);
        _item.itemName = itemPre.itemName;

        icon.sprite = itemPre.icon;
        shade.color = ItemInitUtil.GetItemShaderColor(_item);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        GlobalSoundManager.instance.PlaySound(clickSound);

        // Only the previously selected entry is turned off, so clicking the same entry again keeps
        // its border lit.
        if (currentBtt != null && currentBtt != this)
        {
            currentBtt.SelectShow(false);
        }
        currentBtt = this;
        SelectShow(true);

        MainUIItemManager.myInstance.ShowShopItemInfo(_item, 1, true, OnBuy);
    }

    /// <summary>
    /// 钻石单价
    /// </summary>
    private int diamondCost
    {
        get
        {
            int dCost = _item.cost;
            // The unit price is the item's cost divided by goldDimaondRatio, rounded up; a cost of
            // 250 with a ratio of 100 gives 3.
            int gCost = Mathf.CeilToInt(dCost / (float)GameInitConfigUtil.config.goldDimaondRatio);
            return gCost;
        }
    }

    /// <summary>
    /// 点击购买按钮的事件处理
    /// </summary>
    private void OnBuy()
    {
        if (GameManager.archive.bag.IsFull())
        {
            FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(bagIsFullTipKey), FrameTipIcon.Sad);
        }
        else
        {
            // Opens the confirmation with count 1 and the unit price; the chosen count comes back
            // through OnSureBuy.
            MainUIResourceBuySurePanel.instance.show(1, diamondCost,OnSureBuy);
            MainUIItemManager.myInstance.HideAllItemInfo();
        }

    }

    /// <summary>
    /// 购买确认事件处理
    /// </summary>
    /// <param name="count"></param>
    private void OnSureBuy(int count)
    {
        int diamondValue = count * diamondCost;
        // Diamonds and bag space are checked again because they can change while the confirmation
        // is open. The total is count × unit price.
        if (GameManager.archive.GetDiamond() < diamondValue)
        {
            FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noDiamondTipKey), FrameTipIcon.Sad);
        }
        else if (GameManager.archive.bag.IsFull())
        {
            FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(bagIsFullTipKey), FrameTipIcon.Sad);
        }
        else
        {
            ItemEntity newItem = new ItemEntity();
            newItem.SetCount(count);
            newItem.newItem = true;
            newItem.itemName = itemPre.itemName;
            // The bag receives one entry carrying the full count, and the reel record grows by the
            // same count.
            GameManager.archive.bag.AddItem(newItem);
            GameManager.archive.AddDiamond(-diamondValue);
            UIBagItemPanel.instance.UpdateCurrentPage();
            GameManager.archive.otherData.record.breel += count;
        }
    }

    /// <summary>
    /// 点击光框事件
    /// </summary>
    /// <param name="show"></param>
    public void SelectShow(bool show)
    {
        if (show)
        {
            lightBorder.SetActive(true);
        }
        else
        {
            lightBorder.SetActive(false);
        }
    }
    private static MainUIShopReelItemBtt currentBtt;
}
