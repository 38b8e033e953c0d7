/*
 * Abstract base component for items. It holds the Inspector-set name, display alias and prefix,
 * icon, cost, rarity, level requirement and description, and each subclass must report whether it
 * is equipment and whether it is single.
 */
using System;
using UnityEngine;

public abstract class ABaseItem : GameVedioBehaviour
{
    [Tooltip("物器名称，用于程序计算的名称，要与预制名一致")]
    [AutoName]
    public string itemName = null;
    [Tooltip("物品别名，用于界面显示的名称")]
    public string alias = null;
    [Tooltip("别名前缀")]
    public string aliasPre = null;
    [AutoIcon("item_pic")]
    public Sprite icon;
    public int cost;
    public RarityType rarity;
    public bool special = false;
    public int charactorLevelNeed = 0;
    [TextArea]
    public string description;
    /// <summary>
    /// Not serialized, so it is never saved with the prefab or scene and starts false on each
    /// instance.
    /// </summary>
    [NonSerialized]
    public bool newItem = false;

    public abstract bool IsEquipment
    {
        get;
    }

    public abstract bool IsSingle
    {
        get;
    }
}
