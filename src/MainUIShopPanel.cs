/*
 * Runs one shop screen: it picks the active item list and carries out refresh, buy and sell once
 * the player confirms. Show records this panel as the static currentShop, which the bag panel uses
 * to route drops. Each action opens a confirmation panel whose callback receives a bool. The
 * callback checks funds, changes gold or diamonds and the bag, then redraws the shop list and the
 * bag page. The item to buy or sell is looked up at confirmation time from the current selection
 * or the last dragged slot.
 */
using UnityEngine;
using Syrivel.Utils;

public class MainUIShopPanel : MainUIWorkPanel
{
    [Tooltip("该商店是否使用钻石交易")]
    public bool useDiamond = false;
    [Tooltip("是否使用钻石刷新")]
    public bool useDiamondRefresh = true;
    /// <summary>
    /// Placeholder in the refresh prompt that is replaced by the refresh cost.
    /// </summary>
    public string tipParam = "${param}";//替换刷新提示的参数
    public MainUIShopBagPanel shopBagPanel;
    public MainUIShopSellItemList[] shops;

    public MainUIShopLevelTypeBtt[] levelBtts;
    [System.NonSerialized]
    public MainUIShopLevelTypeBtt currentLevelBtt;

    private MainUIShopSellItemList shopItemList;
    public string noDiamondTipKey = "noDiamond";
    public string refreshTipKey,buyTipKey,sellTipKey,noMoneyTipKey,noSellItemTipKey,noBuyItemTipKey,bagFullTipKey;

    public SoundData sellSound;
    public SoundData buySound;

    private MainUISellItemBtt _toBuyItemBtt;
    private UIBagItemBtt _toSellBagItemBtt;

    public static MainUIShopPanel currentShop;
    public override void Show()
    {
        currentShop = this;
        gameObject.SetActive(true);
        shopBagPanel.Show();
        // Needs a list chosen by Init or SelectShop first; shopItemList stays null until then.
        shopItemList.Show();
        MainUIShopResourcePanel.instance.ShowResource(true);
    }

    public override void Hide()
    {
        gameObject.SetActive(false);
        shopBagPanel.Hide();
        shopItemList.Hide();
    }

    public override void Init()
    {
        // With tab buttons, selecting the first tab reaches SelectShop through the tab; without
        // tabs, the first list is chosen directly.
        if (levelBtts.Length > 0)
        {
            levelBtts[0].Select(true);
        }
        else
        {
            SelectShop(0);
        }
    }

    protected void Refresh()
    {
        shopBagPanel.bagPanel.UpdateCurrentPage();
    }

    public void ShowRefreshSurePanel()
    {
        string refreshTip = LanguageUtil.GetUIValue(refreshTipKey);
        // Inserts the cost as text in place of tipParam, e.g. a refresh cost of 100 shows as 100
        // in the prompt.
        string tbr = refreshTip.Replace(tipParam, shopItemList.GetRefreshCost() + string.Empty);
        UIComfirmPanel.ShowMsg(tbr, RefreshSellItems);
    }

    public void ShowBuySurePanel()
    {
        UIComfirmPanel.ShowMsg(LanguageUtil.GetUIValue(buyTipKey), BuyCurrentItem);
    }

    public void ShowSellSurePanel()
    {

        UIComfirmPanel.ShowMsg(LanguageUtil.GetUIValue(sellTipKey), SellCurrentItem);
    }

    public void RefreshSellItems(bool sure)
    {
        // A declined confirmation or a missing archive does nothing.
        if (sure && GameManager.archive != null )
        {
            // The same cost value is charged in diamonds or in gold depending on
            // useDiamondRefresh; only the diamond path counts toward the shopRefresh record.
            if (useDiamondRefresh)
            {
                DInt cost = shopItemList.GetRefreshCost();
				if (GameManager.archive.GetDiamond() < cost)
                {
                    FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noDiamondTipKey), FrameTipIcon.Embarrassed);
                }
                else
                {
                    GameManager.archive.otherData.record.shopRefresh++;
					GameManager.archive.AddDiamond(-cost);
                    // ForeRefresh also resets the list's auto-refresh timer, so a paid refresh
                    // restarts the countdown.
                    shopItemList.ForeRefresh();
                }
            }
            else
            {
                DInt cost = shopItemList.GetRefreshCost();
				if (GameManager.archive.GetGold() < cost)
                {
                    FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noMoneyTipKey), FrameTipIcon.Embarrassed);
                }
                else
                {
					GameManager.archive.AddGold(-cost);
                    shopItemList.ForeRefresh();
                }
            }
        }
    }

    public void SellCurrentItem(bool sure)
    {
        if (sure)
        {
            GlobalSoundManager.instance.PlaySound(sellSound);
            //出售物品给商店
            UIBagItemBtt btt = toSellBagItemBtt;
            if (btt == null || btt.item == null || (!btt.gameObject.activeInHierarchy && btt.item!=null))
            {
                FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noSellItemTipKey), FrameTipIcon.Embarrassed);
            }
            else
            {
                // The sale pays the item's cost field in gold, with no multiplier.
                GameManager.archive.AddGold(btt.item.cost);
				GameManager.archive.bag.RemoveItem(btt.item);
                btt.SelectShow(false);
                shopBagPanel.bagPanel.UpdateCurrentPage();
            }
            // Runs whether or not the sale went through, and the remembered sell slot is cleared
            // so the next sale is resolved afresh.
            Refresh();
            GameManager.instance.TriggerArchiveBagChangeEvent();
            _toSellBagItemBtt = null;
        }
    }

    public void BuyCurrentItem(bool sure)
    {
        if (sure)
        {
            GlobalSoundManager.instance.PlaySound(buySound);
            //购买物品
            MainUISellItemBtt sellBtt = toBuyItemBtt;
            if (sellBtt == null || sellBtt.item == null)
            {
                FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noBuyItemTipKey));
                return;
            }
            // The gold price is the item cost times the list multiplier, truncated; the diamond
            // price divides that by the configured ratio and rounds up. E.g. cost 75, multiplier
            // 2, ratio 100 gives 150 gold or 2 diamonds.
            int cost = (int)(sellBtt.item.cost * shopItemList.costMul);
            int diamondCost = Mathf.CeilToInt(cost / (float)GameInitConfigUtil.config.goldDimaondRatio);
            if (useDiamond)
            {
				if (diamondCost > GameManager.archive.GetDiamond())
                {
                    FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noMoneyTipKey), FrameTipIcon.Embarrassed);
                    return;
                }
            }
            else
            {
				if (cost > GameManager.archive.GetGold())
                {
                    FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noMoneyTipKey), FrameTipIcon.Embarrassed);
                    return;
                }
            }
            ItemEntity newItem = sellBtt.item;
            newItem.newItem = true;
            // Funds are only checked above and taken after the bag accepts the item, so a full bag
            // leaves both the money and the shop slot untouched.
            if (GameManager.archive.bag.AddItem(newItem))
            {
				// Legendary equipment counts toward lgCount whichever currency pays for it.
				if(newItem.itemPre.IsEquipment && newItem.GetRarity()==RarityType.Legend)
				{
					GameManager.archive.otherData.signData.lgCount++;
				}
                if (useDiamond)
                {
					GAUtil.BuyEquipmentUseDiamond(newItem.itemName,sellBtt.item.charactorLevelNeed,diamondCost);
					// Reels go to their own record instead of the general diamond purchase count.
					if (newItem.itemPre is CallChaItemReel)
					{
						GameManager.archive.otherData.record.breel++;
					}else{
						GameManager.archive.otherData.record.buyItemUseDiamond++;
					}
					GameManager.archive.AddDiamond(-diamondCost);
				}
				else
				{
					GAUtil.BuyEquipmentUseGold(newItem.itemName,sellBtt.item.charactorLevelNeed,cost);
					GameManager.archive.AddGold(-cost);
				}
                GameManager.instance.TriggerArchiveBagChangeEvent();
            }
            else
            {
                FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(bagFullTipKey));
                return;
            }
            //清除空位
            System.Collections.Generic.List<ItemEntity> toSellList = shopItemList.GetToSellList( );
            toSellList[sellBtt.indexOfShop] = null;
            PlayerPrefs.SetString(WWWNetwork.username+"_" + shopItemList.showName + "_shopItemList", JsonUtil.SerializeObject(new MainUIShopItemsListEntity(toSellList)));
            
            sellBtt.SelectShow(false);
            // Redraws the list; if every slot is now empty, Render restocks the shop.
            shopItemList.Refresh();
            Refresh();
        }
    }

    public UIBagItemBtt toSellBagItemBtt
    {
        // Resolves the slot to sell in this order: the remembered slot while it still holds an
        // item, then the bag's current selection, then the last or dragged bag slot. A result that
        // is inactive in the hierarchy becomes null.
        get
        {
            if (_toSellBagItemBtt != null  && _toSellBagItemBtt.item == null)
            {
                _toSellBagItemBtt = null;
            }

            if (_toSellBagItemBtt == null && UIBagItemBtt.currentBtt != null && UIBagItemBtt.currentBtt.item != null)
            {
                _toSellBagItemBtt = UIBagItemBtt.currentBtt;
            }
            if (_toSellBagItemBtt == null && UIItemManager.instance.lastOrDraggingItemBtt is UIBagItemBtt)
            {
                _toSellBagItemBtt = (UIBagItemBtt)(UIItemManager.instance.lastOrDraggingItemBtt);
            }
            if (_toSellBagItemBtt != null && !_toSellBagItemBtt.gameObject.activeInHierarchy)
            {
                _toSellBagItemBtt = null;
            }
            return _toSellBagItemBtt;
        }
        set
        {
            _toSellBagItemBtt = value;
        }
    }

    public MainUISellItemBtt toBuyItemBtt
    {
        get
        {
            // Recomputed on every read. It takes the selected shop slot if that slot still holds
            // an item and is highlighted, otherwise the last or dragged shop slot, and returns
            // null if that slot is inactive.
            _toBuyItemBtt = null;
            if (MainUISellItemBtt.currentBtt != null && MainUISellItemBtt.currentBtt.item != null && MainUISellItemBtt.currentBtt.isSelect)
            {
                _toBuyItemBtt = MainUISellItemBtt.currentBtt;
            }
            if (_toBuyItemBtt == null && UIItemManager.instance.lastOrDraggingItemBtt is MainUISellItemBtt)
            {
                _toBuyItemBtt = (MainUISellItemBtt)(UIItemManager.instance.lastOrDraggingItemBtt);
            }
            if (_toBuyItemBtt != null && !_toBuyItemBtt.gameObject.activeInHierarchy)
            {
                _toBuyItemBtt = null;
            }
            return _toBuyItemBtt;
        }
    }

    public void SelectShop(int index)
    {
        // Hides the previous list before switching. index must fall within shops, and Init redraws
        // the new list on each switch.
        if (shopItemList != null)
        {
            shopItemList.Hide();
        }
        shopItemList = shops[index];
        shopItemList.Show();
        shopItemList.Init();
    }

    public int refreshLeftTime
    {
        get
        {
            // Zero until a list has been chosen.
            if(shopItemList == null)return 0;
            return shopItemList.refreshLeftTime;
        }
    }
}
