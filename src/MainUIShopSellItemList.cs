/*
 * Generates, stores and displays the stock of one shop. Stock is kept in PlayerPrefs as JSON under
 * a key built from the username, showName and a suffix, next to the time of the last restock.
 * Refresh restocks once autoRefreshInterval seconds have passed and ForeRefresh restocks at once;
 * both then Render the stored list into the child slots. Each item is rolled from the highest
 * unlocked level, a weighted item bag, a weighted base item with set items boosted, and a rarity
 * between minRarity and maxRarity.
 */
using UnityEngine;
using System.Collections.Generic;
using Syrivel.Utils;

public class MainUIShopSellItemList : MainUIWorkPanel
{
    public const string LAST_REFRESH_SHOP_TIME = "lastRefreshShopTime";
    public const string SHOP_ITEM_LIST = "shopItemList";

    public MainUIShopPanel shopPanel;

    public RarityType minRarity;
    public RarityType maxRarity;

    [Space(10)]
    [Header("是否掉落其符文宝石等")]
    public bool enableDropPosy = false;

    [Tooltip("自动刷新间隔(秒)")]
    public int autoRefreshInterval = 600;
    [Tooltip("刷新商店的价格,可能是金币，也可能是钻石")]
    public int refreshCost = 100;
    /// <summary>
    /// Copy of refreshCost made in Awake; GetRefreshCost returns this copy.
    /// </summary>
    private DInt rcost;

    [Header("传说装备最小掉率百分比")]
    public float legendLeastDropRatePercent = 20f;
    [Header("套装权重倍数")]
    public float suitDropRateWeightMul = 10;

    /// <summary>
    /// Part of every PlayerPrefs key, so each shop needs its own showName to keep a separate stock
    /// and timer.
    /// </summary>
    public string showName = string.Empty;

    public List<ShopToSellItemsLevel> toSellItemsLevels = new List<ShopToSellItemsLevel>();

    /// <summary>
    /// Price multiplier given to each slot and used by the shop panel to compute the gold price.
    /// </summary>
    public float costMul = 2f;

    public List<OtherItem> posyItems = new List<OtherItem>();


    void Awake()
    {
        rcost = refreshCost;
    }

    public DInt GetRefreshCost()
    {
        return rcost;
    }

    /// <summary>
    /// Hooked onto every slot: dropping a bag item on a shop slot opens the sell confirmation.
    /// </summary>
    public void OnDrop(UIDragItemBtt dropBtt)
    {
        if (UIItemManager.instance.dragItemBtt is UIBagItemBtt)
        {
            //卖出物品
            shopPanel.ShowSellSurePanel();
        }
    }

    public override void Show()
    {
        gameObject.SetActive(true);
    }

    public override void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Replaced in Init by all child slots, inactive ones included; its length sets how many items
    /// a restock makes.
    /// </summary>
    private MainUISellItemBtt[] sellItemBtts = new MainUISellItemBtt[10];
    public override void Init()
    {
        sellItemBtts = GetComponentsInChildren<MainUISellItemBtt>(true);
        for (int i = 0; i < sellItemBtts.Length; i++)
        {
            sellItemBtts[i].OnDropEvent += OnDrop;
            // Every slot receives this list's multiplier and the panel's currency, so a click
            // shows the price with this list's settings.
            sellItemBtts[i].costMul = costMul;
            sellItemBtts[i].useDiamond = shopPanel.useDiamond;
        }

        Refresh();
    }

    public void Refresh()
    {
        // Times are whole numbers compared against autoRefreshInterval, e.g. a last restock at
        // 1000 with an interval of 600 restocks once the time reaches 1600.
        int time = GlobalUtil.GetNowTime();
        if (PlayerPrefs.HasKey(WWWNetwork.username + "_" + showName + "_lastRefreshShopTime"))
        {
            try
            {
                int lastRt = PlayerPrefs.GetInt(WWWNetwork.username + "_" + showName + "_lastRefreshShopTime");
                if (lastRt + autoRefreshInterval <= time)
                {
                    PlayerPrefs.SetInt(WWWNetwork.username + "_" + showName + "_lastRefreshShopTime", time);
                    RefreshShopItems();
                }
            }
            catch
            {
                // If reading the stored time throws, the key is rewritten with the current time
                // and the shop restocks.
                PlayerPrefs.DeleteKey(WWWNetwork.username + "_" + showName + "_lastRefreshShopTime");
                PlayerPrefs.SetInt(WWWNetwork.username + "_" + showName + "_lastRefreshShopTime", time);
                RefreshShopItems();
            }
        }
        else
        {
            //出现第一次刷新
            PlayerPrefs.SetInt(WWWNetwork.username + "_" + showName + "_lastRefreshShopTime", time);
			RefreshShopItems();
		}
		// Render runs whether or not a restock happened.
		Render();
    }

    public void ForeRefresh()
    {
        int time = GlobalUtil.GetNowTime();
        PlayerPrefs.SetInt(WWWNetwork.username+"_" + showName + "_lastRefreshShopTime", time);
        RefreshShopItems();
        Render();
    }

    private void RefreshShopItems()
    {
        List<ItemEntity> entities = new List<ItemEntity>();
        // Five rolls are attempted and failed ones are skipped; the remaining slots take random
        // posyItems entries, e.g. 10 slots with 4 successful rolls get 6 of them. posyItems must
        // not be empty when this flag is set.
        if (enableDropPosy)
        {
            for (int i = entities.Count; i < 5; i++)
            {
                ItemEntity entity = GetToSellItem();
                if (entity != null)
                {
                    entities.Add(entity);
                }
            }
            for (int i = entities.Count; i < sellItemBtts.Length; i++)
            {
                OtherItem otherItem = posyItems[Random.Range(0, posyItems.Count)];
                ItemEntity posyEntity = new ItemEntity();
                posyEntity.itemName = otherItem.itemName;
                posyEntity.SetCount(1);
                if (posyEntity != null)
                {
                    entities.Add(posyEntity);
                }
            }
        }
        else 
        {
            // A roll that returns null is skipped, so the list can be shorter than the slot count;
            // Render leaves the extra slots empty.
            for (int i = entities.Count; i < sellItemBtts.Length; i++)
            {
                ItemEntity entity = GetToSellItem();
                if (entity != null)
                {
                    entities.Add(entity);
                }
            }
        }
        // Overwrites the stored stock; the callers write the timer key.
        PlayerPrefs.SetString(WWWNetwork.username + "_" + showName + "_shopItemList", JsonUtil.SerializeObject(new MainUIShopItemsListEntity(entities)));
    }

    private void Render()
    {
        List<ItemEntity> entities = GetToSellList();

        bool allNull = true;
        for (int i = 0; i < entities.Count; i++)
        {
            if (entities[i] != null)
            {
                allNull = false;
                break;
            }
        }

        // An empty stored list, or one whose entries are all null after purchases, is regenerated
        // before drawing.
        if (allNull)
        {
            RefreshShopItems();
            entities = GetToSellList();
        }
        
        for (int i = 0; i < sellItemBtts.Length; i++)
        {
            // Each slot learns its index so that a purchase can null the matching list entry.
            sellItemBtts[i].indexOfShop = i;
            if (i < entities.Count)
            {
                sellItemBtts[i].SetItem(entities[i]);
            }
            else
            {
                sellItemBtts[i].SetItem(null);
            }
        }
        // Clears a selection on a visible slot, because the stock under it may have changed.
        if (MainUISellItemBtt.currentBtt != null && MainUISellItemBtt.currentBtt.gameObject.activeInHierarchy)
        {
            MainUISellItemBtt.currentBtt.SelectShow(false);
            MainUISellItemBtt.currentBtt = null;
        }
    }

    public List<ItemEntity> GetToSellList()
    {
        List<ItemEntity> entities = null;
        string tbr = null;
        // A missing key, or JSON without items, yields an empty list instead of null.
        if (PlayerPrefs.HasKey(WWWNetwork.username + "_" + showName + "_shopItemList"))
        {
            tbr = PlayerPrefs.GetString(WWWNetwork.username + "_" + showName + "_shopItemList");
        }
        if (tbr != null)
        {
            MainUIShopItemsListEntity tbrEntity = JsonUtil.DeserializeObject<MainUIShopItemsListEntity>(tbr);
            entities = tbrEntity.items;
        }
        if (entities == null)
        {
            entities = new List<ItemEntity>();
        }
        return entities;
    }

    private ShopToSellItemsLevel GetToSellItemsLevel()
    {
        ShopToSellItemsLevel tbr = null;
        // Scans from the end, so the last entry whose required map is finished wins; returns null
        // when none is finished.
        for (int i = toSellItemsLevels.Count - 1; i >= 0; i--)
        {
            if (GameManager.archive.HasFinishedMap(toSellItemsLevels[i].requiredLevelName))
            {
                tbr = toSellItemsLevels[i];
                break;
            }
        }
        return tbr;
    }

    private ItemBag GetToSellItemBag(ShopToSellItemsLevel itemsLevel)
    {
        // Weighted pick: with weights 1, 3 and 6 the running totals are 1, 4 and 10, and a roll of
        // 2.5 first fits under 4, choosing the second bag.
        float maxWeight = 0f;
        for (int i = 0; i < itemsLevel.itemBags.Count; i++)
        {
            maxWeight += itemsLevel.itemBags[i].weight;
        }
        ItemBag tbr = null;
        float rt = Random.Range(0f, maxWeight);
        float cmpt = 0f;
        for (int i = 0; i < itemsLevel.itemBags.Count; i++)
        {
            cmpt += itemsLevel.itemBags[i].weight;
            if (rt <= cmpt)
            {
                tbr = itemsLevel.itemBags[i].itemBag;
                break;
            }
        }
        return tbr;
    }

    private ItemEntity GetToSellItem()
    {
        ItemEntity toSellItem = null;
        ShopToSellItemsLevel itemsLevel = GetToSellItemsLevel();
        if (itemsLevel != null)
        {

            ItemBag toSellItemBag = GetToSellItemBag(itemsLevel);
            ItemDrop itemDrop = null;
            List<BaseItem> baseItems = null;
            if (toSellItemBag != null)
            {
                baseItems = ItemUtil.GetItemFromItemBag(toSellItemBag, minRarity, maxRarity);
            }
            if (baseItems != null && baseItems.Count > 0)
            {
                BaseItem toSellBaseItem = null;
                float maxDropRate = 0;
                List<float> dropRates = new List<float>();
                // Each candidate weighs its total drop rate within the rarity range, multiplied by
                // suitDropRateWeightMul for set items, and dropRates keeps running totals. E.g.
                // rates 2 and 1, where the second is a set item and the multiplier is 10, give
                // totals 2 and 12, so the set item wins five times in six.
                for (int i = 0; i < baseItems.Count; i++)
                {
                    
                    float curSuitDropRate = baseItems[i].itemDrop.GetTotalDropRate(minRarity, maxRarity);
                    if (baseItems[i].itemDrop.isSuit)
                    {
                        curSuitDropRate *= suitDropRateWeightMul;
                    }
                    maxDropRate += curSuitDropRate;
                    dropRates.Add(maxDropRate);
                }
                float rdValue = Random.Range(0f, maxDropRate);
                for (int i = 0; i < dropRates.Count; i++)
                {
                    // Strict less-than means a zero-weight candidate can't be picked; if the total
                    // is zero, nothing is chosen and the roll yields null.
                    if (rdValue < dropRates[i])
                    {
                        toSellBaseItem = baseItems[i];
                        break;
                    }
                }

                if (toSellBaseItem != null)
                {
                    itemDrop = toSellBaseItem.itemDrop;
                    if (itemDrop != null)
                    {
                        // The entity itself, rarity included, comes from ItemDropUtil with this
                        // shop's rarity range and legend percentage.
                        toSellItem = ItemDropUtil.CalculateShopToSellItemDrop(itemDrop, minRarity, maxRarity, legendLeastDropRatePercent);
                    }
                }
            }
        }
        return toSellItem;
    }

    public int refreshLeftTime
    {
        get
        {
            int lastRt = 0;
            // With no stored time, lastRt is 0 and the result clamps to zero. E.g. a last restock
            // at 1000, an interval of 600 and now 1450 gives 150 seconds.
            if (PlayerPrefs.HasKey(WWWNetwork.username + "_" + showName + "_lastRefreshShopTime"))
            {
                lastRt = PlayerPrefs.GetInt(WWWNetwork.username + "_" + showName + "_lastRefreshShopTime");
            }
            int time = GlobalUtil.GetNowTime();
            int tbr = lastRt + autoRefreshInterval - time;
            if (tbr < 0)
            {
                tbr = 0;
            }
            return tbr;
        }
    }
}

/// <summary>
/// JSON wrapper for the stored stock; null entries mark slots already bought.
/// </summary>
[System.Serializable]
public class MainUIShopItemsListEntity
{
    public List<ItemEntity> items;

    public MainUIShopItemsListEntity()
    {

    }

    public MainUIShopItemsListEntity(List<ItemEntity> items)
    {
        this.items = items;
    }
}
