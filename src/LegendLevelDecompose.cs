using System;
using System.Collections.Generic;

/// <summary>
/// 以等级分类
/// </summary>
[Serializable]
public class LegendLevelDecompose
{
    /// <summary>
    /// 限制等级
    /// </summary>
    public int maxLevel;
    /// <summary>
    /// 出现3件的概率
    /// </summary>
    public float threeItemChancePercent;

    /// <summary>
    /// 出现2件的概率
    /// </summary>
    public float towItemChancePercent;

    /// <summary>
    /// 钻石权重
    /// </summary>
    public float diamondWeight = 1;

    /// <summary>
    /// 最小钻石
    /// </summary>
    public int minDiamond;

    /// <summary>
    /// 最大钻石
    /// </summary>
    public int maxDiamond;

    /// <summary>
    /// 每个种类都有一定的比例
    /// </summary>
    public List<ItemWeightBag> itemWeightBags;

}

[Serializable]
public class ItemWeightBag
{
    /// <summary>
    /// 权重
    /// </summary>
    public float weight = 1;
    /// <summary>
    /// 物品包
    /// </summary>
    public ItemBag itemBag;
}
