/*
 * Asset listing items together with the characters tied to each. It is loaded once from Resources
 * and cached in a static field; while the asset is missing, every access tries the load again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemDropGuid : ScriptableObject
{
    private const string configPath = "Init/ItemDropGuid";
    public List<ItemDropGuidDataEntity> list = new List<ItemDropGuidDataEntity>();
    private static ItemDropGuid _instance;
    public static ItemDropGuid instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load(configPath) as ItemDropGuid;
            }
            return _instance;
        }
    }
}

[Serializable]
public class ItemDropGuidDataEntity : IComparable<ItemDropGuidDataEntity>
{
    public BaseItem target;
    public bool gt30Drop = false;
    public List<BaseCharactor> list = new List<BaseCharactor>();

    /// <summary>
    /// Orders by StuffItem sortNum ascending; any pair where either target isn't a StuffItem
    /// compares as equal.
    /// </summary>
    public int CompareTo(ItemDropGuidDataEntity other)
    {
        if (other.target is StuffItem && target is StuffItem)
        {
            StuffItem si1 = (StuffItem)target;
            StuffItem si2 = (StuffItem)other.target;
            return si1.sortNum - si2.sortNum;
        }
        return 0;
    }
}
