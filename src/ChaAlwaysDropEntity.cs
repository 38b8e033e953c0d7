/*
 * Rolls a random number of distinct weighted item drops. CalDrops first picks a draw count between
 * minDropCount and maxDropcount inclusive. It then calls CreateItem once per draw on a working
 * copy of items, removing one entry after each successful drop so that later draws favour other
 * names. CreateItem picks an entry by cumulative weight. Equipment is built through ItemDropUtil
 * with the entry's rarity, while other items get the prefab's own name and rarity.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ChaAlwaysDropEntity
{
    public List<WeightItem> items = new List<WeightItem>();
    public int minDropCount;
    public int maxDropcount;

    private ItemEntity CreateItem(List<WeightItem> list)
    {
        ItemEntity item = null;
        // An empty list yields null, and CalDrops never calls this with one.
        if (list.Count > 0)
        {
            WeightItem weightItem = null;
            float totalWeight = 0;
            for (int i = 0; i < list.Count; i++)
            {
                totalWeight += list[i].weight;
            }
            // Example: weights 1 and 3 give a total of 4. A roll of 2.5 is past the first running
            // sum of 1, so the loop stops at the running sum of 4 and picks the second entry.
            float currentSeed = UnityEngine.Random.Range(0, totalWeight);
            float weight = 0;
            for (int i = 0; i < list.Count; i++)
            {
                weight += list[i].weight;
                if (currentSeed <= weight)
                {
                    weightItem = list[i];
                    break;
                }
            }

            // An entry whose prefab is null is still chosen by weight but produces no item.
            if (weightItem.itemPre != null)
            {
                if (weightItem.itemPre.IsEquipment)
                {
                    item = ItemDropUtil.GetDropItemEntity(weightItem.itemPre.itemDrop, weightItem.rarity);
                }
                else
                {
                    item = new ItemEntity();
                    item.itemName = weightItem.itemPre.itemName;
                    item.SetRarity(weightItem.itemPre.rarity);
                }
            }
        }
        return item;
    }

    public List<ItemEntity> CalDrops()
    {
        List<ItemEntity> drops = new List<ItemEntity>();
        // Works on a copy so that removals during drawing leave the configured items list as it
        // is.
        List<WeightItem> list = new List<WeightItem>(items);
        // The integer Random.Range excludes its upper bound, so the +1 lets maxDropcount itself be
        // drawn. With 1 and 3 the count is 1, 2 or 3.
        int dropCount = UnityEngine.Random.Range(minDropCount, maxDropcount + 1);
        for (int i = 0; i < dropCount; i++)
        {
            if (list.Count > 0)
            {
                ItemEntity item = CreateItem(list);
                // A null result adds nothing and removes nothing, but it still uses up one of the
                // dropCount draws.
                if (item != null)
                {
                    drops.Add(item);
                    // Removes the first entry in list order whose prefab is null or whose name
                    // matches the dropped item, then stops. The removed entry can therefore be a
                    // null-prefab entry that sits ahead of the one drawn.
                    for (int j = 0; j < list.Count; j++)
                    {
                        if (list[j].itemPre == null || list[j].itemPre.itemName == item.itemName)
                        {
                            list.RemoveAt(j);
                            break;
                        }
                    }
                }
            }
        }
        return drops;
    }
}
