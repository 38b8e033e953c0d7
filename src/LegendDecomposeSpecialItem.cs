using System;
using UnityEngine;

[Serializable]
public class LegendDecomposeSpecialItem
{
    /// <summary>
    /// 传说装备
    /// </summary>
    [Header("待分解的传说装备")]
    public ABaseItem legendItem;

    /// <summary>
    /// 分解出来特殊物品的概率
    /// </summary>
    [Header("分解出特定的物品的概率")]
    public float chancePercent;

    /// <summary>
    /// 物品
    /// </summary>
    [Header("希望分解出的物品")]
    public ExpectDecomposeItem[] expectItems;

}
