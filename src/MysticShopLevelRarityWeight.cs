/*
 * Relative rarity weights for one level of a draw button; RandomItem rolls over their sum.
 */
using System;
using UnityEngine;

/// <summary>
/// 魔法商店的抽奖中，随机概率的权重数据
/// </summary>
[Serializable]
public class MysticShopLevelRarityWeight
{
    public float commonWeight;
    public float fineWeight;
    public float greatWeight;
    public float epicWeight;
    public float legendWeight;
}
