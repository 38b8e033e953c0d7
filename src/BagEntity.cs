/*
 * Stores bag contents as a list of slots where null marks an empty slot, with twelve slots per
 * page. AddItem looks up the item's definition and either merges a stackable item into an existing
 * stack of at most 999, or fills the first empty slot before appending at the end. Removal nulls a
 * slot rather than shrinking the list, so other items keep their indices until Sort rebuilds the
 * list. Sort groups items by type, drops empty slots and recombines stacks. The upgrade, fusion
 * and decompose fields are separate from the slot list and are not touched by these methods.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 背包物品数据，根据物品的类型排序规则：灵魂石->星级->头盔->项链->衣服->鞋->武器->戒指
/// </summary>
[Serializable]
public class BagEntity
{


    /// <summary>
    /// Capacity checks use 12 * pageCount, so the default 2 allows 24 slots.
    /// </summary>
    public int pageCount = 2;

    public ItemEntity upStar;

    public ItemEntity upEquipment;

    /// <summary>
    /// 融合的装备
    /// </summary>
    public ItemEntity[] fusionItems = new ItemEntity[4];

    /// <summary>
    /// 分拆装备
    /// </summary>
    public ItemEntity[] decomposeItems = new ItemEntity[4];

    /// <summary>
    /// 背包有12*pageCount个格子
    /// </summary>
    public List<ItemEntity> items = new List<ItemEntity>();


    /// <summary>
    /// 设置 物品
    /// </summary>
    /// <param name="index"></param>
    /// <param name="item"></param>
    public bool SetItem(int index, ItemEntity item)
    {
        // A negative index is rejected. An index past the end pads the list with empty slots
        // without checking capacity; with 3 slots and index 5, nulls fill 3 and 4 and the item
        // lands at 5.
        if (index < 0)
        {
            return false;
        }
        if (index >= items.Count)
        {
            for (int i = items.Count; i < index; i++)
            {
                items.Add(null);
            }
            items.Add(item);
            return true;
        }
        else
        {
            items[index] = item;
            return true;
        }
    }

    private bool AddSuperpositionItem(ItemEntity item)
    {
        // First pass merges into the first same-name stack that stays within 999 after adding. The
        // merge is all or nothing: a 990 stack and a 20 stack are not split, and the new stack
        // goes to a free slot instead.
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] != null && items[i].itemName == item.itemName && items[i].GetCount() + item.GetCount() <= 999)
            {
                items[i].SetCount(items[i].GetCount() + item.GetCount());
                return true;
            }
        }
        bool hasAdd = false;
        // Second pass reuses the first empty slot before the list is allowed to grow.
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] == null)
            {
                items[i] = item;
                hasAdd = true;
                break;
            }
        }
        if (!hasAdd)
        {
            // Appends only while under capacity; false means nothing was stored.
            if(items.Count >= 12 * pageCount)
            {
                return false;
            }
            items.Add(item);
        }
        return true;
    }

    public ItemEntity GetItemByName(string itemName)
    {
        // Returns the first slot with a matching name, or null; other stacks of the same name are
        // not looked at.
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] != null && items[i].itemName == itemName)
            {
                return items[i];
            }
        }
        return null;
    }


    public ItemEntity GetItemAt(int index)
    {
        if (index >= items.Count || index < 0)
        {
            return null;
        }
        return items[index];
    }

    public void RemoveItem(int index)
    {
        // The slot is set to null rather than removed, keeping every later item at its index; an
        // index past the end does nothing.
        if (index < items.Count)
        {
            if (items[index] != null)
            {
                items[index] = null;
            }
        }
    }

    public void RemoveItem(ItemEntity item)
    {
        // Only the first matching slot is cleared, found with the list's own equality test.
        if (items.Contains(item))
        {
            int index = items.IndexOf(item);
            items[index] = null;
        }
    }

    public bool HasItem(ItemEntity item)
    {
        return items.Contains(item);
    }



    public bool AddItem(ItemEntity item)
    {
        // Items whose definition is not single are routed to stacking; single items always take a
        // slot of their own.
        BaseItem itemPre = ItemResourceManager.GetItem(item.itemName);
        if (!itemPre.IsSingle)
        {
            return AddSuperpositionItem(item);
        }

        bool hasAdd = false;
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] == null)
            {
                items[i] = item;
                hasAdd = true;
                break;
            }
        }
        if (!hasAdd)
        {
            if (items.Count >= 12 * pageCount)
            {
                return false;
            }
            items.Add(item);
        }
        return true;
    }

    /// <summary>
    /// 判断背包已经满了（已经有12*X个元素，而且没有空的格子）
    /// </summary>
    /// <returns>是否已经满了</returns>
    public bool IsFull()
    {
        // The flag stays true only when no empty slot was found. The bag is full only when there
        // is no null slot and the list has reached 12 * pageCount entries.
        bool emptyExist = true;
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] == null)
            {
                emptyExist = false;
                break;
            }
        }
        if (emptyExist && items.Count >= 12 * pageCount)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 判断背包还有没有x个空格子
    /// </summary>
    /// <returns>如果有返回true，否则返回false</returns>
    public bool HasSpace(int count)
    {
        bool hasenough = false;
        int counttemp = 0;
        // Counts free slots within capacity: nulls inside the list plus positions not yet in it.
        // With pageCount 2 and 20 entries of which one is null, that gives 1 + 4 = 5 free slots.
        int total = 12 * pageCount;
        for (int i = 0; i < total; i++)
        {
            // && binds before ||, so this reads as an empty slot in the list, or a position past
            // its end.
            if (i < items.Count && items[i] == null || i >= items.Count)
            {
                counttemp++;
            }

            // Stops as soon as enough free slots are seen; a count of zero or less is met at the
            // first position.
            if (counttemp >= count)
            {
                hasenough = true;
                break;
            }
        }
        return hasenough;
    }

    public void Sort()
    {
        // One list per item type. Types the switch below does not match stay in this first list,
        // which is placed at the front of the sorted bag.
        var arms = new List<ItemEntity>();
        var eyes = new List<ItemEntity>();
        var souls = new List<ItemEntity>();
        var hats = new List<ItemEntity>();
        var necks = new List<ItemEntity>();
        var dress = new List<ItemEntity>();
        var shoes = new List<ItemEntity>();
        var weapon = new List<ItemEntity>();
        var rings = new List<ItemEntity>();
        var gloves = new List<ItemEntity>();
        var offHand = new List<ItemEntity>();
        var gems = new List<ItemEntity>();
        var posy = new List<ItemEntity>();
        var reel = new List<ItemEntity>();
        var stuff = new List<ItemEntity>();

        // Empty slots are never copied, so sorting compacts the bag and its length becomes the
        // number of items.
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] != null)
            {
                List<ItemEntity> keys = arms;
                BaseItem item = ItemResourceManager.GetItem(items[i].itemName);
                // An item with no definition is logged and left out of the rebuilt list, so it is
                // no longer in the bag after sorting.
                if(item == null)
                {
                    UnityEngine.Debug.Log("物品预制为空:" + items[i].itemName);
                    continue;
                }
                switch (item.type)
                {
                    case ItemType.Helmet: keys = hats; break;
                    case ItemType.NeckLace: keys = necks; break;
                    case ItemType.Clothes: keys = dress; break;
                    case ItemType.Shoes: keys = shoes; break;
                    case ItemType.Weapon: keys = weapon; break;
                    case ItemType.Jewelry: keys = rings; break;
                    case ItemType.Gloves: keys = gloves; break;
                    case ItemType.OffHand: keys = offHand; break;
                    case ItemType.Soul: keys = souls; break;
                    case ItemType.Star: keys = eyes; break;
                    case ItemType.Gem: keys = gems; break;
                    case ItemType.Posy: keys = posy; break;
                    case ItemType.Reel: keys = reel; break;
                    case ItemType.Stuff: keys = stuff; break;
                }

                if (keys.Count == 0)
                {
                    keys.Add(items[i]);
                }
                else
                {
                    // Scans the type list for the first entry that has the same name or that the
                    // new item should precede. The name test comes first at each position.
                    int index = 0;
                    bool single = items[i].itemPre.IsSingle;
                    for (; index < keys.Count; index++)
                    {
                        if (keys[index].itemName == items[i].itemName)
                        {
                            // A single item whose name matches is placed just before the first one
                            // of that name.
                            if (single)
                            {
                                keys.Insert(index, items[i]);
                            }
                            else
                            {
                                // A stackable item merges into the existing stack and is not added
                                // itself. On overflow the existing stack is capped at 999 and the
                                // remainder is placed before it; 900 plus 200 leaves 999 and a new
                                // stack of 101.
                                if (items[i].GetCount() + keys[index].GetCount() <= 999)
                                {
                                    keys[index].SetCount(keys[index].GetCount() + items[i].GetCount());
                                }
                                else
                                {
                                    int sy = keys[index].GetCount() + items[i].GetCount() - 999;
                                    keys[index].SetCount(999);
                                    items[i].SetCount(sy);
                                    keys.Insert(index, items[i]);
                                }
                            }

                            break;
                        }
                        else if (IsBefor(items[i], keys[index]))
                        {
                            keys.Insert(index, items[i]);
                            break;
                        }
                    }
                    // Reaching the end without a break means the item sorts after everything
                    // already in the list.
                    if (index == keys.Count)
                    {
                        keys.Add(items[i]);
                    }
                }
            }
        }

        // The list for unmatched types comes first, ahead of souls. Gloves, off-hand, gems, posy,
        // reels and stuff follow the order given in the class summary.
        List<ItemEntity> bag = new List<ItemEntity>(arms);
        bag.AddRange(souls);
        bag.AddRange(eyes);
        bag.AddRange(hats);
        bag.AddRange(necks);
        bag.AddRange(dress);
        bag.AddRange(shoes);
        bag.AddRange(weapon);
        bag.AddRange(rings);
        bag.AddRange(gloves);
        bag.AddRange(offHand);
        bag.AddRange(gems);
        bag.AddRange(posy);
        bag.AddRange(reel);
        bag.AddRange(stuff);

        this.items = bag;
    }


    private bool IsBefor(ItemEntity item1, ItemEntity item2)
    {
        // Orders by character level requirement ascending, then by rarity ascending. Ties on both
        // return false, so an equal item goes after the existing one.
        if (item1.charactorLevelNeed < item2.charactorLevelNeed)
        {
            return true;
        }
        else if (item1.charactorLevelNeed > item2.charactorLevelNeed)
        {
            return false;
        }
        else
        {
            if (item1.GetRarity() < item2.GetRarity())
            {
                return true;
            }
            else {
                return false;
            }
        }
    }

}
