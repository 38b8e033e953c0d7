/*
 * Holds Inspector-set coefficients and tables for breaking equipment down, and rolls the results.
 * GetCost gives the coin price, CalDiamond rolls a diamond yield and CalDecomposeItem rolls at
 * most one item with a count from 1 to 5. DecomposeLegend picks a level bracket and returns 1 to 3
 * items, and its out parameter collects any diamonds rolled. Every roll uses UnityEngine.Random,
 * and showLog prints the chances and the drawn numbers.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 分解的策略表
/// 该配置表的编写遵循，稀有度修正值*装备等级 的二次方程:y=ax^2+bx+c
/// </summary>
public class DecomposeConfig : MonoBehaviour
{
    /// <summary>
    /// 为true时为测试
    /// </summary>
    public bool debug;

    /// <summary>
    /// 待分解装备物品概率提升公式的系数
    /// </summary>
    [Header("(eA+eB*r^eR1)*x+eC*r^eR2", order = 3)]
    [Header("传说以下装备分解策略(即老版本分解策略)：")]
    [Header("待分解装备自身等级与稀有度对分解物品概率加成公式：", order = 1)]
    [Header("R表示装备稀有度，各稀有度对应值分别为1，2，3，4，5，x表示装备等级：", order = 2)]
    [Space(10, order = 0)]
    public float eA;
    /// <summary>
    /// eB and eC join eA in the item-chance factor (eA+eB*r^eR1)*x+eC*r^eR2.
    /// </summary>
    public float eB, eC;

    /// <summary>
    /// 分解出钻石个数公式的系数，R表示为装备稀有度，x表示装备等级
    /// </summary>
    [Header("(dA+dB*r^dR1)*x+dC*r^dR2", order = 3)]
    [Header("分解出钻石的个数计算公式：", order = 1)]
    [Header("R表示装备稀有度，各稀有度对应值分别为1，2，3，4，5，x表示装备等级：", order = 1)]
    [Space(10, order = 0)]
    public float dA;
    /// <summary>
    /// dB and dC join dA in the diamond formula (dA+dB*r^dR1)*x+dC*r^dR2.
    /// </summary>
    public float dB, dC;

    /// <summary>
    /// 稀有度与范围的对应关系
    /// </summary>
    public float eR1 = 1f, eR2 = 1f, dR1 = 1f, dR2 = 1f;

    /// <summary>
    /// 装备稀有度与百分比表
    /// </summary>
    [Header("装备各稀有度对应的钻石分解概率(百分比)：", order = 1)]
    [Space(10, order = 0)]
    public float[] diamondRatePercents = new float[5];

    /// <summary>
    /// 物品组
    /// </summary>
    [Header("有希望分解出的物品列表，0到最后一个开始计算：", order = 1)]
    [Space(10, order = 0)]
    public List<ExpectDecomposeItem> expectItemList = new List<ExpectDecomposeItem>();

    /// <summary>
    /// 分解出物品的个数
    /// </summary>
    [Header("分解出的物品的个数对应的概率(百分比),0星装备永远为1个：", order = 1)]
    [Space(10)]
    [Header("序号0到4分别对应个数1-5，概率计算从最后一个往前算，计算到0，则必为1个", order = 2)]
    public float[] resultCountRatePecnets = new float[5];

    /// <summary>
    /// Indexed by star count minus one, and used as a multiplier of (1 + rate) on each count
    /// chance.
    /// </summary>
    [Header("物品星星数对分解出的物品的个数的概率的加成系数（非百分比）：", order = 1)]
    [Space(10)]
    [Header("序号0到4分别对应星星个数1-5，0星装备无概率加成", order = 2)]
    public float[] starAddRates = new float[5];

    /// <summary>
    /// 传说装备分解出的物品列表：
    /// </summary>
    [Header("传说装备分解出的特殊物品列表：",order = 3)]
    [Space(10, order = 2)]
    [Space(30, order = 0)]
    [Header("传说装备分解策略：", order = 1)]
    public List<LegendDecomposeSpecialItem> legendSpecialExpectItemList = new List<LegendDecomposeSpecialItem>();

    /// <summary>
    /// DecomposeLegend takes the first bracket whose maxLevel is at least the item's level, so the
    /// brackets must run in ascending order.
    /// </summary>
    [Header("传说装备分解出的物品列表：",order = 0)]
    public List<LegendLevelDecompose> legendLevelDecomposeItemList = new List<LegendLevelDecompose>();

    /// <summary>
    /// 计算分解需要的钱币
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public int GetCost(ItemEntity item)
    {
        // A null item costs nothing.
        if (item == null)
        {
            return 0;
        }
        int rarity = (int)item.GetRarity();
        // The rarity value indexes breakRarityCostMuls, and the result is truncated; e.g. level
        // 10, level multiplier 2, rarity term 5 and base 1.5 give (20+5)*1.5 = 37.5, which becomes
        // 37.
        int cost = (int)((item.charactorLevelNeed * GameInitConfigUtil.config.breakLevelCostMul + GameInitConfigUtil.config.breakRarityCostMuls[rarity]) * GameInitConfigUtil.config.breakBaseCostMul);
        return cost;
    }


    /// <summary>
    /// 分解出来的钻石
    /// </summary>
    /// <param name="targetItem"></param>
    /// <param name="showLog"></param>
    /// <returns></returns>
    public int CalDiamond(ItemEntity targetItem, bool showLog)
    {
        int diamond = 0;
        // Rarity is made 1-based for the formula, so diamondRatePercents is indexed by the raw
        // rarity value.
        int rarityNumber = (int)targetItem.GetRarity() + 1;
        float random = UnityEngine.Random.Range(0f, 100f);
        float priDiamondRatePrecent = diamondRatePercents[rarityNumber - 1];
        if (showLog)
        {
            Debug.Log("钻石分解概率为:" + priDiamondRatePrecent + ",当前随机数为:" + random);
        }
        // The float roll includes 100, and the check is "at most", so a rate of 100 always yields
        // diamonds.
        if (random <= priDiamondRatePrecent)
        {
            int level = targetItem.charactorLevelNeed;
            // Rounded up, e.g. dA 0.2, dB 0.1, dR1 1, rarity 3 and level 10 give 0.5*10 = 5; with
            // dC 0.5 and dR2 1 the total is 5 + 1.5 = 6.5, which becomes 7.
            diamond = Mathf.CeilToInt((dA + dB * Mathf.Pow(rarityNumber, dR1)) * level + dC * Mathf.Pow(rarityNumber, dR2));
        }
        return diamond;
    }
    /// <summary>
    /// 计算随机分解的结果，返回一个经过处理的ItemEntity对象
    /// 处理：
    /// 通过一个物品的属性，对其进行分解,(稀有度*level)+1为权值
    /// </summary>
    /// <returns></returns>
    public ItemEntity CalDecomposeItem(ItemEntity targetItem, bool showLog)
    {
        if (showLog)
        {
            Debug.Log("************开始计算分解物品***********");
        }
        int rarityNumber = (int)targetItem.GetRarity() + 1;
        int level = targetItem.charactorLevelNeed;
        //计算分解概率值加成公式，高阶区域最小值会上升得快
        float factorPre = (eA + eB * Mathf.Pow(rarityNumber, eR1)) * level + eC * Mathf.Pow(rarityNumber, eR2);
        ItemEntity itemEntity = null;
        //对潜在包计算概率值
        ABaseItem priItem = null;
        // Entries are tried in list order with a fresh roll each; the first success wins, and if
        // none succeeds the method returns null.
        for (int i = 0; i < expectItemList.Count; i++)
        {
            float priRatePrecent = expectItemList[i].ratePrecent;
            // E.g. a base chance of 10 with a factor of 0.5 becomes 15 percent.
            priRatePrecent = priRatePrecent + priRatePrecent * factorPre;
            float random = UnityEngine.Random.Range(0f, 100f);
            if (showLog)
            {
                Debug.Log("当前物品名:" + expectItemList[i].itemPre.itemName + ",概率：" + priRatePrecent + ",当前随机数：" + random);
            }
            if (random <= priRatePrecent)
            {
                priItem = expectItemList[i].itemPre;
                break;
            }
        }
        if (priItem != null)
        {
            itemEntity = new ItemEntity();
            // The result carries only the prefab's rarity and name, plus the count set below.
            itemEntity.SetRarity(priItem.rarity);
            itemEntity.itemName = priItem.itemName;
            int count = 1;
            // A 0-star item always yields 1, and a star count above 5 rolls with no bonus.
            if (targetItem.starCount > 0)
            {
                float starAddRate = 0;
                if (targetItem.starCount == 1)
                {
                    starAddRate = starAddRates[0];
                }
                else if (targetItem.starCount == 2)
                {
                    starAddRate = starAddRates[1];
                }
                else if (targetItem.starCount == 3)
                {
                    starAddRate = starAddRates[2];
                }
                else if (targetItem.starCount == 4)
                {
                    starAddRate = starAddRates[3];
                }
                else if (targetItem.starCount == 5)
                {
                    starAddRate = starAddRates[4];
                }

                // Counts are tried from 5 down to 2 with a new roll each, and 1 is the fallback,
                // so the first count rate is never read; e.g. a rate of 10 with a star bonus of
                // 0.5 gives a 15 percent chance.
                if (UnityEngine.Random.Range(0f, 100f) <= resultCountRatePecnets[4] * (1 + starAddRate))
                {
                    count = 5;
                }
                else if (UnityEngine.Random.Range(0f, 100f) <= resultCountRatePecnets[3] * (1 + starAddRate))
                {
                    count = 4;
                }
                else if (UnityEngine.Random.Range(0f, 100f) <= resultCountRatePecnets[2] * (1 + starAddRate))
                {
                    count = 3;
                }
                else if (UnityEngine.Random.Range(0f, 100f) <= resultCountRatePecnets[1] * (1 + starAddRate))
                {
                    count = 2;
                }
            }
            itemEntity.SetCount(count);
        }
        if (showLog)
        {
            Debug.Log("************结束计算分解物品***********");
        }
        return itemEntity;
    }

    /// <summary>
    /// 分解传说
    /// </summary>
    /// <param name="oldItem"></param>
    /// <param name="diamond"></param>
    /// <returns></returns>
    /// 分解传说装备
    public List<ItemEntity> DecomposeLegend(ItemEntity oldItem, out int diamond)
    {
        LegendLevelDecompose levelDecompose = null;
        // Picks the first bracket that covers the item's level.
        for (int i = 0; i < legendLevelDecomposeItemList.Count; i++)
        {
            if (oldItem.charactorLevelNeed <= legendLevelDecomposeItemList[i].maxLevel)
            {
                levelDecompose = legendLevelDecomposeItemList[i];
                break;
            }
        }
        int count = 1;

        // Three items are tried first; only if that roll fails does a second roll try for two, and
        // otherwise one item results.
        if (UnityEngine.Random.Range(0, 100f) < levelDecompose.threeItemChancePercent)
        {
            count = 3;
        }
        else if (UnityEngine.Random.Range(0, 100f) < levelDecompose.towItemChancePercent)
        {
            count = 2;
        }
        List<ItemEntity> items = new List<ItemEntity>();
        diamond = 0;
        // The total is the diamond weight plus all bag weights, and the same total serves every
        // pick below.
        float totalWeight = 0;
        totalWeight += levelDecompose.diamondWeight;
        for (int i = 0; i < levelDecompose.itemWeightBags.Count; i++)
        {
            totalWeight += levelDecompose.itemWeightBags[i].weight;
        }
        for (int i = 0; i < count; i++)
        {
            LegendDecomposeSpecialItem specialItem = null;
            // The special entry is found by matching the item name; chancePercent is not read
            // here.
            for (int j = 0; j < legendSpecialExpectItemList.Count; j++)
            {
                if (legendSpecialExpectItemList[j].legendItem != null && legendSpecialExpectItemList[j].legendItem.itemName == oldItem.itemName)
                {
                    specialItem = legendSpecialExpectItemList[j];
                    break;
                }
            }
            if (specialItem != null)
            {
                //随机出一个值，进行特殊分解
                float specialItemWeight = 0f;
                // Here ratePrecent acts as a relative weight: with weights 1 and 3 the draw lies
                // in [0,4), so below 1 gives the first item and anything else the second.
                for (int j = 0; j < specialItem.expectItems.Length; j++)
                {
                    specialItemWeight += specialItem.expectItems[j].ratePrecent;
                }
                float specialValue = Random.Range(0f, specialItemWeight);
                float specialMaxPricent = 0;
                ABaseItem priItem = null;
                for (int j = 0; j < specialItem.expectItems.Length; j++)
                {
                    specialMaxPricent += specialItem.expectItems[j].ratePrecent;
                    if (specialValue < specialMaxPricent)
                    {
                        priItem = specialItem.expectItems[j].itemPre;
                        break;
                    }
                }

                ItemEntity oneItem = new ItemEntity();
                oneItem.itemName = priItem.itemName;
                items.Add(oneItem);
            }
            else
            {
                //否则随机分解成一般的传说掉落
                float randomValue = Random.Range(0f, totalWeight);
                float priValue = levelDecompose.diamondWeight;
                if (randomValue < priValue)
                {
                    // The integer overload excludes the maximum, so maxDiamond itself is never
                    // added unless it equals minDiamond.
                    diamond = diamond + UnityEngine.Random.Range(levelDecompose.minDiamond, levelDecompose.maxDiamond);
                }
                else
                {
                    ItemWeightBag bag = null;
                    for (int j = 0; j < levelDecompose.itemWeightBags.Count; j++)
                    {
                        priValue += levelDecompose.itemWeightBags[j].weight;
                        if (randomValue < priValue)
                        {
                            bag = levelDecompose.itemWeightBags[j];
                            break;
                        }
                    }
                    // Only OtherItem entries count toward the weights and can be chosen, with
                    // dropRatePercent as each weight.
                    float bagTotalRate = 0f;
                    for (int j = 0; j < bag.itemBag.items.Count; j++)
                    {
                        if (bag.itemBag.items[j] is OtherItem)
                        {
                            OtherItem temp = (OtherItem)bag.itemBag.items[j];
                            bagTotalRate += temp.dropRatePercent;
                        }
                    }

                    float secondValue = Random.Range(0f, bagTotalRate);
                    float priBagTotalRate = 0f;
                    OtherItem outItem = null;
                    for (int j = 0; j < bag.itemBag.items.Count; j++)
                    {
                        if (bag.itemBag.items[j] is OtherItem)
                        {
                            OtherItem temp = (OtherItem)bag.itemBag.items[j];
                            priBagTotalRate += temp.dropRatePercent;
                            if (secondValue < priBagTotalRate)
                            {
                                outItem = temp;
                                break;
                            }
                        }
                    }
                    // The output entity carries only the name; its count and rarity are not set
                    // here.
                    ItemEntity oneItem = new ItemEntity();
                    oneItem.itemName = outItem.itemName;
                    items.Add(oneItem);
                }
            }
        }
        return items;
    }

}
