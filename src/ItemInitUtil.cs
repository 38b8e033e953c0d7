/*
 * Serves item presentation data (rarity names and colours, shader tints, type icons, cost rules)
 * from an ItemInitSet component on a prefab loaded from Resources, and builds localization keys
 * for enum display names. Every accessor goes through LoadInitSet, which loads the prefab when
 * nothing is cached or when the cached set has its debug flag on, so in the Windows editor a debug
 * set is re-read on each call. On any other platform the flag is cleared right after loading, so
 * the set is loaded once.
 */
using UnityEngine;

public class ItemInitUtil
{
    private static ItemInitSet _initSet;

    public ItemInitUtil()
    {

    }
    public static ItemInitSet initSet
    {
        get
        {
            LoadInitSet();
            return _initSet;
        }
    }

    static void LoadInitSet()
    {
        if (_initSet == null || _initSet.debug)
        {
            GameObject initGo = (GameObject)Resources.Load("Init/ItemInitSet");
            _initSet = initGo.GetComponent<ItemInitSet>();
            if (Application.platform != RuntimePlatform.WindowsEditor)
            {
                _initSet.debug = false;
            }
        }
    }

    /// <summary>
    /// Maps each of the five rarities to its configured name; any other value returns an empty
    /// string.
    /// </summary>
    public static string GetDescription(RarityType type)
    {
        LoadInitSet();
        string v = string.Empty;
        switch (type)
        {
            case RarityType.Common:
                v = _initSet.commonName;
                break;
            case RarityType.Fine:
                v = _initSet.fineName;
                break;
            case RarityType.Great:
                v = _initSet.greatName;
                break;
            case RarityType.Epic:
                v = _initSet.epicName;
                break;
            case RarityType.Legend:
                v = _initSet.legendName;
                break;
            default:
                break;
        }
        return v;
    }

    /// <summary>
    /// Any value outside the five rarities falls back to white.
    /// </summary>
    public static Color GetColor(RarityType type)
    {
        LoadInitSet();
        Color c = Color.white;
        switch (type)
        {
            case RarityType.Common:
                c = _initSet.commonColor;
                break;
            case RarityType.Fine:
                c = _initSet.fineColor;
                break;
            case RarityType.Great:
                c = _initSet.greatColor;
                break;
            case RarityType.Epic:
                c = _initSet.epicColor;
                break;
            case RarityType.Legend:
                c = _initSet.legendColor;
                break;
            default:
                break;
        }
        return c;
    }

    /// <summary>
    /// Order of precedence: special items first, then suits, then equipment by the entity's rolled
    /// rarity, and anything else by the template's fixed rarity. Suits return the same suitColor
    /// here as in GetItemColor.
    /// </summary>
    public static Color GetItemShaderColor(ItemEntity item)
    {
        LoadInitSet();
        if (item.itemPre.special)
        {
            return _initSet.specialShaderColor;
        }
        else if (item.itemPre.isSuit)
        {
            return _initSet.suitColor;
        }
        else if (item.itemPre.IsEquipment)
        {
            return GetShaderColor(item.GetRarity());
        }
        else
        {
            return GetShaderColor(item.itemPre.rarity);
        }
    }

    /// <summary>
    /// Same precedence as GetItemShaderColor, using the plain display colours.
    /// </summary>
    public static Color GetItemColor(ItemEntity item)
    {
        LoadInitSet();
        if (item.itemPre.special)
        {
            return _initSet.specialColor;
        }
        else if (item.itemPre.isSuit)
        {
            return _initSet.suitColor;
        }
        else if (item.itemPre.IsEquipment)
        {
            return GetColor(item.GetRarity());
        }
        else
        {
            return GetColor(item.itemPre.rarity);
        }
    }

    public static Color GetShaderColor(RarityType type)
    {
        LoadInitSet();
        Color c = Color.white;
        switch (type)
        {
            case RarityType.Common:
                c = _initSet.commonShaderColor;
                break;
            case RarityType.Fine:
                c = _initSet.fineShaderColor;
                break;
            case RarityType.Great:
                c = _initSet.greatShaderColor;
                break;
            case RarityType.Epic:
                c = _initSet.epicShaderColor;
                break;
            case RarityType.Legend:
                c = _initSet.legendShaderColor;
                break;
            default:
                break;
        }
        return c;
    }

    public static Color getSpecialShaderColor()
    {
        LoadInitSet();
        return _initSet.specialShaderColor;
    }
    public static Color getSpecialColor()
    {
        LoadInitSet();
        return _initSet.specialColor;
    }
    public static Color GetSuitColor()
    {
        LoadInitSet();
        return _initSet.suitColor;
    }

    /// <summary>
    /// Keys are a prefix plus the enum's name, so PropertyType.Crit looks up "p.Crit"; the name
    /// getters below follow the same pattern with their own prefixes.
    /// </summary>
    public static string GetShowName(PropertyType pType)
    {
        return LanguageUtil.GetUIValue("p."+pType);
    }

    public static Sprite GetTypeIcon(ItemType type)
    {
        // This loads the cache first, so no other accessor needs to have run.
        LoadInitSet();
        return _initSet.GetTypeIcon(type);
    }

    public static string GetTypeShowName(ItemType type)
    {
        return LanguageUtil.GetUIValue("itemType." + type);
    }

    public static string GetAttackTypeShowName(AttackType type)
    {
        return LanguageUtil.GetUIValue("attackType."+type);
    }
    public static string GetChaTypeShowName(CharactorType type)
    {
        return LanguageUtil.GetUIValue("chaType." + type);
    }


    /// <summary>
    /// Cost rules live on the loaded set's itemCostMul, which is where GlobalUtil.CalculateItemCost
    /// ends up.
    /// </summary>
    public static int CalculateItemCost(ItemEntity itemEntity)
    {
        LoadInitSet();
        return _initSet.itemCostMul.CalculateItemCost(itemEntity);
    }
}
