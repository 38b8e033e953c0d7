/*
 * Runs the mystic shop draw. A level button and a draw button together set the cost and the odds;
 * Buy checks the network, both selections, currency and bag space, and one draw then adds a single
 * item to the bag. Both selection properties are set by those buttons, and each assignment
 * refreshes the cost and description text. A draw first rolls whether it yields an "other" item
 * from weighted lists; otherwise it rolls a rarity from the draw button's weights and picks a
 * weighted equipment drop of that rarity. Currency is charged after an item is produced: beans
 * first, with diamonds covering any shortfall.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// 主界面的神秘商店面板逻辑
/// </summary>
public class MainUIMysticShop : MainUIWorkPanel
{
    /// <summary>
    /// Raised after a successful draw with the full bean cost, even when part of it was paid in
    /// diamonds.
    /// </summary>
    public Action<int> OnUseMagicBeanEvent;

    /// <summary>
    /// 背包面板
    /// </summary>
    public MainUIShopBagPanel shopBagPanel;

    /// <summary>
    /// 等级段索引（0,1,2,3）
    /// </summary>
    public int levelTypeIndex;

    /// <summary>
    /// 没有选择抽卡按钮的提示信息
    /// </summary>
    public string noSelectCaBttTipKey;

    /// <summary>
    /// 背包已满的提示信息
    /// </summary>
    public string bagFullTipKey;

    /// <summary>
    /// 魔豆和钻石都不够的提示信息
    /// </summary>
    public string noEnoughPowerBeanKey;

    /// <summary>
    /// 购买确认提示内容键
    /// </summary>
    public string buySureTipKey;

    /// <summary>
    /// 购买确认提示内容参数名
    /// </summary>
    public string buySureTipParam = "${param}";

    /// <summary>
    /// Set by the level buttons. Every assignment, including null, reruns UpdateDes so the cost
    /// panel matches the selection.
    /// </summary>
    public MainUIMysticShopLevelTypeBtt currentLevelBtt
    {
        get
        {
            return _currentLevelBtt;
        }
        set
        {
            _currentLevelBtt = value;
            UpdateDes();
        }
    }

    /// <summary>
    /// Set by the draw buttons, with the same UpdateDes refresh. Hide clears the backing field
    /// directly, so no refresh runs then.
    /// </summary>
    public MainUIMysticShopCaBtt currentCaBtt
    {
        get
        {
            return _currentCaBtt;
        }
        set
        {
            _currentCaBtt = value;
            UpdateDes();
        }
    }

    public void UpdateBag()
    {
        UIBagItemPanel.instance.UpdateCurrentPage();
    }

    /// <summary>
    /// 描述文本
    /// </summary>
    public Text noDes;

    /// <summary>
    /// 花费文本的根节点
    /// </summary>
    public GameObject costRoot;
    /// <summary>
    /// 魔豆消耗值
    /// </summary>
    public Text mCostValue;
    /// <summary>
    /// 钻石消耗值
    /// </summary>
    public Text dCostValue;

    /// <summary>
    /// 概率描述文本
    /// </summary>
    public Text description;

    /// <summary>
    /// 每魔豆对应的钻石值
    /// </summary>
    public int diamondPerMagicCoin = 20;

    /// <summary>
    /// 提示语没有网络
    /// </summary>
    public string noNetwork = "noNetwork";

    /// <summary>
    /// 刷新页面描述文本
    /// </summary>
    private void UpdateDes()
    {
        // Both selections are needed because the cost is looked up by draw button and level index
        // together.
        if (_currentLevelBtt == null || _currentCaBtt == null)
        {
            noDes.gameObject.SetActive(true);
            costRoot.SetActive(false);
            description.gameObject.SetActive(false);
        }
        else
        {
            noDes.gameObject.SetActive(false);
            costRoot.SetActive(true);
            description.gameObject.SetActive(true);

            // levelCosts is indexed by the level button's levelIndex, so levelIndex must stay
            // within that array (three entries by default).
            int mCost = _currentCaBtt.levelCosts[_currentLevelBtt.levelIndex];

            mCostValue.text = mCost + string.Empty;
            // The diamond price is the bean cost times diamondPerMagicCoin; for example, 5 beans
            // show as 100 diamonds at the default 20.
            dCostValue.text = (mCost * diamondPerMagicCoin) + string.Empty;

            description.text = LanguageUtil.GetUIValue(_currentCaBtt.desTipKey);
        }
    }

    public float magicBeanMul = 1;

    /// <summary>
    /// 低等级物品包列表
    /// </summary>
    [Tooltip("低等级物品包列表")]
    public List<ItemBag> lowLevelItemBags;

    /// <summary>
    /// 中等级物品包列表
    /// </summary>
    [Tooltip("中等级物品包列表")]
    public List<ItemBag> midLevelItemBags;

    /// <summary>
    /// 高等级物品包
    /// </summary>
    [Tooltip("高等级物品包列表")]
    public List<ItemBag> highLevelItemBags;

    /// <summary>
    /// Each rate array is indexed by the draw button's index. BeginRandomItem compares the rate,
    /// read as a percent, against Random.Range(0, 100).
    /// </summary>
    [Header("其它物品概率算法：", order = 1)]
    [Header("根据花费不同，选择一个概率计算是否掉落其它物品，如果掉落，则按权重计算掉落哪一个",order = 2)]
    [Header("其它物品出现的机率（百分比）", order = 2)]
    [Space(10,order = 0)]
    public float[] lowLevelOtherPercentRates;
    public float[] midLevelOtherPercentRates;
    public float[] highLevelOtherPercentRates;

    [Header("其它物品（宝石，符文等，不能有装备）")]

    public List<OtherGambleItem> lowLevelOtherItems;
    public List<OtherGambleItem> midLevelOtherItems;
    public List<OtherGambleItem> hightLevelOtherItems;

    /// <summary>
    /// One entry of the weighted "other" lists. Its weight is relative to the other entries of the
    /// same list, not a percent.
    /// </summary>
    [Serializable]
    public class OtherGambleItem
    {
        public ItemBag itemBag;
        public float weight;
    }

    public override void Show()
    {
        gameObject.SetActive(true);
        shopBagPanel.Show();
        MainUIShopResourcePanel.instance.ShowResource(true);
    }

    public override void Hide()
    {
        gameObject.SetActive(false);
        _currentCaBtt = null;
    }

    /// <summary>
    /// Selecting the first level button also sets currentLevelBtt and calls SelectShop with its
    /// levelIndex. With no level buttons, only the index is set.
    /// </summary>
    public override void Init()
    {
        if(levelBtts.Length > 0)
        {
            levelBtts[0].Select(true);
        }
        else
        {
            SelectShop(0);
        }
    }
    private MainUIMysticShopLevelTypeBtt _currentLevelBtt;
    private MainUIMysticShopCaBtt _currentCaBtt;
    private static MainUIMysticShop _instance;
    public static MainUIMysticShop instance
    {
        get
        {
            return _instance;
        }
    }
    /// <summary>
    /// Registers the instance returned by the static property; the shop that woke last wins.
    /// </summary>
    void Awake()
    {
        _instance = this;
    }

    public void SelectShop(int index)
    {
        levelTypeIndex = index;
    }

    public MainUIMysticShopLevelTypeBtt[] levelBtts;

    /// <summary>
    /// Checks run in order: network, both selections, currency, then bag space. Each failure shows
    /// a tip, and nothing is drawn or charged.
    /// </summary>
    public void Buy()
    {
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noNetwork), FrameTipIcon.Sad);
            return;
        }
        if (_currentLevelBtt == null || _currentCaBtt == null)
        {
            FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noSelectCaBttTipKey), FrameTipIcon.Embarrassed);
        }
        else
        {
            int mCost = _currentCaBtt.levelCosts[_currentLevelBtt.levelIndex];
            // When beans fall short, diamonds must cover the whole shortfall at
            // diamondPerMagicCoin each. For example, a cost of 5 with 3 beans needs 2 × 20 = 40
            // diamonds.
            if (GameManager.archive.GetPhowerBean() < mCost)
            {
                int deValue = mCost - GameManager.archive.GetPhowerBean();
                if (GameManager.archive.GetDiamond() < deValue * diamondPerMagicCoin)//魔豆不足，就必须使用钻石，必须有足额的钻石
                {
                    FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noEnoughPowerBeanKey), FrameTipIcon.Sad);
                    return;
                }
            }
            if (GameManager.archive.bag.IsFull())//背包是否已满
            {
                FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(bagFullTipKey), FrameTipIcon.Embarrassed);
                return;
            }
            // Nothing has been charged yet; the draw methods deduct the cost only after they
            // produce an item.
            BeginRandomItem(true);
        }
    }

    /// <summary>
    /// 开始抽取物品的逻辑
    /// </summary>
    /// <param name="sure"></param>
    private void BeginRandomItem(bool sure)
    {
        if (sure)
        {
            // Reports the level index and draw index to GAUtil as strings before any roll.
            GAUtil.Gamble(_currentLevelBtt.levelIndex + string.Empty, _currentCaBtt.index + string.Empty);

            float otherRate = 0;
            // levelIndex 0 maps to the low tables, 1 to the mid tables, and any other value to the
            // high tables. RandomOtherItem and GetToCalItemDrop use the same mapping.
            if (_currentLevelBtt.levelIndex == 0)
            {
                otherRate = lowLevelOtherPercentRates[_currentCaBtt.index];
            }
            else if (_currentLevelBtt.levelIndex == 1)
            {
                otherRate = midLevelOtherPercentRates[_currentCaBtt.index];
            }
            else
            {
                otherRate = highLevelOtherPercentRates[_currentCaBtt.index];
            }

            // A rate of 15 sends roughly 15 percent of draws to the other-item path. The rest roll
            // a rarity from this draw button's weights for the current level.
            if (UnityEngine.Random.Range(0f, 100) <= otherRate)
            {
                RandomOtherItem();
            }
            else
            {
                MysticShopLevelRarityWeight rarities = _currentCaBtt.levelRarityWeights[_currentLevelBtt.levelIndex];
                RandomItem(rarities.commonWeight, rarities.fineWeight, rarities.greatWeight, rarities.epicWeight, rarities.legendWeight);
            }


        }
    }

    /// <summary>
    /// Adds the item, marks it as new, then refreshes the bag page and raises the archive bag
    /// change event.
    /// </summary>
    private void AddToBag(ItemEntity newItem)
    {
        GameManager.archive.bag.AddItem(newItem);
        newItem.newItem = true;
        UIBagItemPanel.instance.UpdateCurrentPage();
        GameManager.instance.TriggerArchiveBagChangeEvent();
    }

    private void RandomOtherItem()
    {
        List<OtherGambleItem> nowList = null;
        if (_currentLevelBtt.levelIndex == 0)
        {
            nowList = lowLevelOtherItems;
        }
        else if (_currentLevelBtt.levelIndex == 1)
        {
            nowList = midLevelOtherItems;
        }
        else
        {
            nowList = hightLevelOtherItems;
        }

        // An empty list ends the draw with no item and no charge.
        if (nowList.Count == 0)
        {
            return;
        }

        ABaseItem ranItem = null;
        // Weighted pick: with weights 1 and 3, rV lies in [0, 4); values below 1 pick the first
        // entry and the rest pick the second.
        float weightTotal = 0;
        for (int i = 0; i < nowList.Count; i++)
        {
            weightTotal += nowList[i].weight;
        }
        float rV = UnityEngine.Random.Range(0f, weightTotal);
        float nowV = 0;
        ItemBag ranBag = null;
        for (int i = 0; i < nowList.Count; i++)
        {
            nowV += nowList[i].weight;
            if (rV < nowV)
            {
                ranBag = nowList[i].itemBag;
                break;
            }
        }

        // A second weighted pick inside the chosen bag uses each item's dropRatePercent. Every
        // item in these bags is read as an OtherItem.
        float dropTotal = 0;
        for (int i = 0; i < ranBag.items.Count; i++)
        {
            OtherItem item = ranBag.items[i] as OtherItem;
            dropTotal += item.dropRatePercent;
        }

        rV = UnityEngine.Random.Range(0f, dropTotal);
        nowV = 0;
        for (int i = 0; i < ranBag.items.Count; i++)
        {
            OtherItem item = ranBag.items[i] as OtherItem;
            nowV += item.dropRatePercent;
            if (rV < nowV)
            {
                ranItem = ranBag.items[i];
                break;
            }
        }
        // The granted entity carries only the rolled item's rarity and name.
        ItemEntity itemEntity = new ItemEntity();
        itemEntity.SetRarity(ranItem.rarity);
        itemEntity.itemName = ranItem.itemName;
        AddToBag(itemEntity);
        MainUIMysticShopResultItemPanel.instance.ShowItem(itemEntity);
        GameManager.archive.otherData.record.gamble++;

    
        // Beans are spent first and the remainder in diamonds. For example, a cost of 5 with 3
        // beans leaves 0 beans and takes (5 − 3) × 20 = 40 diamonds.
        int mCost = _currentCaBtt.levelCosts[_currentLevelBtt.levelIndex];
        int hasMagicBean = GameManager.archive.GetPhowerBean();
        if (hasMagicBean < mCost)
        {
            int useDValue = (mCost - hasMagicBean) * diamondPerMagicCoin;
            GameManager.archive.AddPowerBean(-hasMagicBean);
            GameManager.archive.AddDiamond(-useDValue);
        }
        else
        {
            GameManager.archive.AddPowerBean(-mCost);
        }

        if (OnUseMagicBeanEvent != null)
        {
            OnUseMagicBeanEvent(mCost);
        }
    }

    /// <summary>
    /// 按照稀有度随机物品
    /// </summary>
    /// <param name="commonWeight"></param>
    /// <param name="fineWeight"></param>
    /// <param name="greatWeight"></param>
    /// <param name="epicWeight"></param>
    /// <param name="legendWeight"></param>
    private void RandomItem(float commonWeight, float fineWeight,
        float greatWeight, float epicWeight, float legendWeight)
    {
        // Rarity thresholds are cumulative. Weights 60, 25, 10, 4 and 1 total 100; r = 87 passes
        // 60 and 85 but is under 95, so the result is Great.
        float totalV = commonWeight + fineWeight + greatWeight +
            epicWeight + legendWeight;

        RarityType rarityType;
        float r = UnityEngine.Random.Range(0f, totalV);
        if (r < commonWeight)
        {
            rarityType = RarityType.Common;
        }
        else if (r < commonWeight + fineWeight)
        {
            rarityType = RarityType.Fine;
        }
        else if (r < commonWeight + fineWeight + greatWeight)
        {
            rarityType = RarityType.Great;
        }
        else if (r < commonWeight + fineWeight + greatWeight + epicWeight)
        {
            rarityType = RarityType.Epic;
        }
        else
        {
            rarityType = RarityType.Legend;
        }
        // If no drop of the rolled rarity exists, itemDrop is null and is still passed on. A null
        // entity from ItemDropUtil takes the else branch.
        ItemDrop itemDrop = GetToCalItemDrop(rarityType);
        ItemEntity itemEntity = ItemDropUtil.CalculateMystictShopItem(itemDrop, rarityType);
        // Gamble counts every success. The gxy and gcq counters count only equipment results of
        // Epic and Legend rarity.
        if (itemEntity != null)
        {
            GameManager.archive.otherData.record.gamble++;
            if (itemEntity.itemPre.IsEquipment)
            {
                if (itemEntity.GetRarity() == RarityType.Epic)
                {
                    GameManager.archive.otherData.record.gxy++;
                }else if (itemEntity.GetRarity() == RarityType.Legend)
                {
                    GameManager.archive.otherData.record.gcq++;
                }
            }
            // Same bean-then-diamond charge as in RandomOtherItem, made before the item is added
            // and shown.
            int mCost = _currentCaBtt.levelCosts[_currentLevelBtt.levelIndex];
            int hasMagicBean = GameManager.archive.GetPhowerBean();
            if (hasMagicBean < mCost)
            {
                int useDValue = (mCost - hasMagicBean) * diamondPerMagicCoin;
                GameManager.archive.AddPowerBean(-hasMagicBean);
                GameManager.archive.AddDiamond(-useDValue);
            }
            else
            {
                GameManager.archive.AddPowerBean(-mCost);
            }
            AddToBag(itemEntity);
            MainUIMysticShopResultItemPanel.instance.ShowItem(itemEntity);

            if(OnUseMagicBeanEvent != null)
            {
                OnUseMagicBeanEvent(_currentCaBtt.levelCosts[_currentLevelBtt.levelIndex]);
            }
        }
        else
        {
            // A failed draw shows a tip and leaves currency untouched, since the charge is made
            // only in the success branch.
            FrameTip.instance.ShowMsg("什么都没有抽到，但放心，没有扣魔豆", FrameTipIcon.Embarrassed);
        }
    }

    private ItemDrop GetToCalItemDrop(RarityType rarity)
    {
        List<ItemBag> nowItemBagList = null;
        if (_currentLevelBtt.levelIndex == 0)
        {
            nowItemBagList = lowLevelItemBags;
        }
        else if (_currentLevelBtt.levelIndex == 1)
        {
            nowItemBagList = midLevelItemBags;
        }
        else
        {
            nowItemBagList = highLevelItemBags;
        }
        
        // Collects candidate drops of the requested rarity across all non-null bags for the
        // current level; only equipment items count.
        List<ItemDrop> itemDrops = new List<ItemDrop>();
        List<float> weights = new List<float>();
        float weightTotal = 0;

        for (int i = 0; i < nowItemBagList.Count; i++)
        {
            if(nowItemBagList[i] != null)
            {
                for (int j = 0; j < nowItemBagList[i].items.Count; j++)
                {
                    if(nowItemBagList[i].items[j] != null && nowItemBagList[i].items[j].IsEquipment)
                    {
                        // Suit items enter only when their own rarity matches, weighted by the
                        // suit base dropRate. Other equipment enters when its property data for
                        // the rarity has randomEnable, weighted by that data's dropRate.
                        if(nowItemBagList[i].items[j].isSuit)
                        {
                            if (nowItemBagList[i].items[j].rarity == rarity)
                            {
                                itemDrops.Add(nowItemBagList[i].items[j].itemDrop);
                                weightTotal += nowItemBagList[i].items[j].itemDrop.suitBaseProperty.dropRate;
                                // weights stores running totals, so entry i is the upper bound of
                                // drop i's range; drop rates 2 and 3 are stored as 2 and 5.
                                weights.Add(weightTotal);
                            }
                        }
                        else
                        {
                            if (nowItemBagList[i].items[j].itemDrop.GetPropertyData(rarity).randomEnable)
                            {
                                itemDrops.Add(nowItemBagList[i].items[j].itemDrop);
                                weightTotal += nowItemBagList[i].items[j].itemDrop.GetPropertyData(rarity).dropRate;
                                weights.Add(weightTotal);
                            }
                        }
                        
                    }
                }
            }
        }

        if (itemDrops.Count > 0)
        {
            // r in [0, weightTotal) selects the first drop whose running total exceeds it.
            float r = UnityEngine.Random.Range(0f, weightTotal);
            ItemDrop result = null;
            for (int i = 0; i < weights.Count; i++)
            {
                if (r < weights[i])
                {
                    result = itemDrops[i];
                    break;
                }
            }
            return result;
        }
        else
        {
            // Logs an error and returns null when no item of this rarity qualifies.
            Debug.LogError("奖池的物品包中不包含稀有度为" + rarity + "的物品");
            return null;
        }
    }
}
