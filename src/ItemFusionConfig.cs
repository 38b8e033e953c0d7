/*
 * Fusion recipes kept on a prefab loaded from Resources. GetFusionCombination tests a list of item
 * entities against each FusionCombination in array order and returns the first that IsRight
 * accepts. Each recipe is a list of FucionCombinationItem entries, each accepting either of two
 * items. Equipment must have the required rarity, and other items need a minimum stack count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemFusionConfig : MonoBehaviour
{

    private const string configPath = "Init/ItemFusionConfig";
    public FusionCombination[] fusionCombinations;

    private static ItemFusionConfig _instance;
    public static ItemFusionConfig instance
    {
        get
        {
            if (_instance == null)
            {
                // Cached after the first load, so later calls return the same component.
                GameObject go = (GameObject)Resources.Load(configPath);
                _instance = go.GetComponent<ItemFusionConfig>();
            }
            return _instance;
        }
    }

    public FusionCombination GetFusionCombination(List<ItemEntity> items)
    {
        for (int i = 0; i < fusionCombinations.Length; i++)
        {
            if (fusionCombinations[i].IsRight(items))
            {
                return fusionCombinations[i];
            }
        }
        return null;
    }

}

[Serializable]
public class FusionCombination
{
    public BaseItem targetItem;
    public RarityType targetRarity;
    public List<FucionCombinationItem> fcItems;

    /// <summary>
    /// Null slots are dropped on both sides first, so the recipe needs exactly as many non-null
    /// entities as non-empty entries. Example: entries for sword Epic and ore count 3, against
    /// [sword Epic, null, ore stack 5], give 2 and 2. The sword's rarity matches and 3 &lt;= 5, so
    /// the result is true.
    /// </summary>
    public bool IsRight(List<ItemEntity> items)
    {
        List<ItemEntity> notNullEntities = new List<ItemEntity>(items);
        notNullEntities.RemoveAll(p => p == null);
        List<FucionCombinationItem> notNullItems = GetNotNullItems();
        if (notNullItems.Count != notNullEntities.Count)
        {
            return false;
        }
        bool isRight = true;
        for (int i = 0; i < notNullItems.Count; i++)
        {
            bool check = false;
            // The first entity whose name matches item1, or else item2, decides the entry; a wrong
            // rarity or too small a stack there fails the entry without trying later entities.
            for (int j = 0; j < notNullEntities.Count; j++)
            {
                if (notNullItems[i].item1 != null && notNullItems[i].item1.itemName == notNullEntities[j].itemName)
                {
                    if (notNullItems[i].item1.IsEquipment)
                    {
                        if (notNullItems[i].rarity1 == notNullEntities[j].GetRarity())
                        {
                            check = true;
                        }
                    }
                    else
                    {
                        if (notNullItems[i].count <= notNullEntities[j].GetCount())
                        {
                            check = true;
                        }
                    }
                    break;
                }
                if (notNullItems[i].item2 != null && notNullItems[i].item2.itemName == notNullEntities[j].itemName)
                {
                    if (notNullItems[i].item2.IsEquipment)
                    {
                        if (notNullItems[i].rarity2 == notNullEntities[j].GetRarity())
                        {
                            check = true;
                        }
                    }
                    else
                    {
                        if (notNullItems[i].count <= notNullEntities[j].GetCount())
                        {
                            check = true;
                        }
                    }
                    break;
                }
            }
            if (!check)
            {
                isRight = false;
                break;
            }
        }
        return isRight;
    }
    /// <summary>
    /// Entries with neither item set count as empty and are ignored when matching.
    /// </summary>
    private List<FucionCombinationItem> GetNotNullItems()
    {
        List<FucionCombinationItem> notNullItems = new List<FucionCombinationItem>(fcItems);
        notNullItems.RemoveAll(o =>
        {
            if (o.item1 == null && o.item2 == null)
            {
                return true;
            }
            return false;
        });
        return notNullItems;
    }
    /// <summary>
    /// Searches all entries and returns the count of the first one naming the item in either field,
    /// or 0 when none does.
    /// </summary>
    public int GetNeedCount(string itemName)
    {
        for (int i = 0; i < fcItems.Count; i++)
        {
            if ((fcItems[i].item1 != null && fcItems[i].item1.itemName == itemName) || (fcItems[i].item2 != null && fcItems[i].item2.itemName == itemName))
            {
                return fcItems[i].count;
            }
        }
        return 0;
    }



}

[Serializable]
public class FucionCombinationItem
{
    /// <summary>
    /// item1 and item2 are alternatives; rarity1 and rarity2 apply only when the matched item is
    /// equipment, and count only when it is not.
    /// </summary>
    public BaseItem item1;
    public RarityType rarity1;
    public BaseItem item2;
    public RarityType rarity2;
    public int count = 1;
}
