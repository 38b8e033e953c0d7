/*
 * Manages a slot list of items that can hold holes. Removing an item leaves null in its place so
 * other items keep their indices. Adding fills the first null slot before appending, and appending
 * stops at 12 slots per unit of size. Stackable items merge into existing stacks of the same name,
 * up to 999 each. Sort rebuilds the list grouped by item type and ordered within each group,
 * merging stacks and dropping null slots.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class StoreEntity
{
    /// <summary>
    /// Capacity multiplier: adding refuses to append once the list holds 12 * size entries, so the
    /// default of 1 allows 12.
    /// </summary>
    public int size = 1;
    public List<ItemEntity> items = new List<ItemEntity>();

    /// <summary>
    /// Places item exactly at index, padding with nulls when index is past the end. For example,
    /// with 3 entries, index 5 adds nulls at 3 and 4 and then the item. The 12 * size cap is not
    /// checked here, and an existing item at index is replaced.
    /// </summary>
    public bool SetItem(int index, ItemEntity item)
    {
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
        }
        else
        {
            items[index] = item;
        }
		return true;
    }

    /// <summary>
    /// Tries the first same-name stack whose combined count stays at or below 999, then the first
    /// null slot, then an append under the cap. The item is never split: 990 plus 5 merges into
    /// 995, but 990 plus 20 takes a new slot whole. Returns false only when no slot is free.
    /// </summary>
    bool AddSuperpositionItem(ItemEntity item)
	{
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] != null)
            {
                if (items[i].itemName == item.itemName && items[i].GetCount() + item.GetCount() <= 999)
                {
                    items[i].SetCount(items[i].GetCount() + item.GetCount());
					return true;
                }
            }
        }
        bool flag = false;
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] == null)
            {
                items[i] = item;
                flag = true;
                break;
            }
        }

        if (!flag)
        {
            if (items.Count >= 12 * size)
            {
                return false;
            }
            else
            {
                items.Add(item);
            }
        }
		return true;
	}

    public ItemEntity GetItemByName(string itemName)
	{
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] != null)
            {
                if (items[i].itemName == itemName)
                {
                    return items[i];
                }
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

	/// <summary>
	/// Nulls the slot instead of removing it, so the items after it keep their indices.
	/// </summary>
	public void RemoveItem(int index)
	{
		if (index < items.Count && items[index] != null)
		{
			items[index] = null;
		}		
	}

	/// <summary>
	/// Matches through List.Contains, which uses Equals, and clears only the first matching slot.
	/// </summary>
	public void RemoveItem(ItemEntity item)
	{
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
		BaseItem baseItem = ItemResourceManager.GetItem(item.itemName);
		if (!baseItem.IsSingle)
		{
            return AddSuperpositionItem(item);
		}

        bool flag = false;
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] == null)
            {
                items[i] = item;
                flag = true;
                break;
            }
        }

        if (!flag)
        {
            if (items.Count >= 12 * size)
            {
                return false;
            }
            else
            {
                items.Add(item);
            }
        }
        return true;
	}

    public void Sort()
    {
        List<ItemEntity> _weapons = new List<ItemEntity>();
        List<ItemEntity> _souls = new List<ItemEntity>();
        List<ItemEntity> _stars = new List<ItemEntity>();
        List<ItemEntity> _helmets = new List<ItemEntity>();
        List<ItemEntity> _neckLaces = new List<ItemEntity>();
        List<ItemEntity> _clothes = new List<ItemEntity>();
        List<ItemEntity> _shoes = new List<ItemEntity>();
        List<ItemEntity> _weapons2 = new List<ItemEntity>();
        List<ItemEntity> _jewelrys = new List<ItemEntity>();
        List<ItemEntity> _gloves = new List<ItemEntity>();
        List<ItemEntity> _offHands = new List<ItemEntity>();
        List<ItemEntity> _gems = new List<ItemEntity>();
        List<ItemEntity> _posys = new List<ItemEntity>();
        List<ItemEntity> _reels = new List<ItemEntity>();
        List<ItemEntity> _stuffs = new List<ItemEntity>();
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] == null) continue;
            List<ItemEntity> target = _weapons;
            // Entries whose prototype lookup returns null are logged and skipped, so they are not
            // in the rebuilt list. A type with no case below stays in the first bucket, which
            // comes first in the result.
            var item = ItemResourceManager.GetItem(items[i].itemName);
            if (item == null)
            {
                Debug.Log("物品预制为空:" + items[i].itemName);
                continue;
            }
            switch (item.type)
            {
               case ItemType.Helmet: target = _helmets; break;
               case ItemType.NeckLace: target = _neckLaces; break;
               case ItemType.Clothes: target = _clothes; break;
               case ItemType.Shoes: target = _shoes; break;
               case ItemType.Weapon: target = _weapons2; break;
               case ItemType.Jewelry:target = _jewelrys; break;
               case ItemType.Gloves: target = _gloves; break;
               case ItemType.OffHand: target = _offHands; break;
               case ItemType.Soul: target = _souls; break;
               case ItemType.Star: target = _stars; break;
               case ItemType.Gem: target = _gems; break;
               case ItemType.Posy: target = _posys; break;
               case ItemType.Reel: target = _reels; break;
               case ItemType.Stuff: target = _stuffs; break; 
            }
            if (target.Count == 0)
            {
                target.Add(items[i]);
                continue;
            }
            // Scans the bucket, which stays sorted, for either the same name or the first entry
            // this item belongs before. A same-name single item is inserted beside it. A stackable
            // item is merged and not added itself, so 900 and 50 become one stack of 950. Past
            // 999, the existing stack is capped at 999 and the remainder goes in front, so 900 and
            // 200 give 101 then 999.
            int j = 0;
            bool IsSingle = items[i].itemPre.IsSingle;
            for (; j < target.Count; j++)
            {
                if (target[j].itemName == items[i].itemName)
                {
                    if (IsSingle)
                    {
                        target.Insert(j, items[i]);
                    }
                    else if (items[i].GetCount() + target[j].GetCount() <= 999)
                    {
                        target[j].SetCount(target[j].GetCount() + items[i].GetCount());
                    }
                    else
                    {
                        int diff = target[j].GetCount() + items[i].GetCount() - 999;
                        target[j].SetCount(999);

                        items[i].SetCount(diff);
                        target.Insert(j, items[i]);
                    }
                    break;
                }
                else if (IsBefor(items[i], target[j]))
                {
                    target.Insert(j, items[i]);
                    break;
                }
            }
            // j equals target.Count only when the loop ended without a break, so the item belongs
            // at the end.
            if (j == target.Count)
            {
                target.Add(items[i]);
            }
        }
        List<ItemEntity> ss = new List<ItemEntity>(_weapons);
        ss.AddRange(_souls);
        ss.AddRange(_stars);
        ss.AddRange(_helmets);
        ss.AddRange(_neckLaces);
        ss.AddRange(_clothes);
        ss.AddRange(_shoes);
        ss.AddRange(_weapons2);
        ss.AddRange(_jewelrys);
        ss.AddRange(_gloves);
        ss.AddRange(_offHands);
        ss.AddRange(_gems);
        ss.AddRange(_posys);
        ss.AddRange(_reels);
        ss.AddRange(_stuffs);

        this.items = ss;
    }

	/// <summary>
	/// Orders by charactorLevelNeed ascending, then by rarity ascending. Items equal on both return
	/// false, so a later item lands after its equals.
	/// </summary>
	bool IsBefor(ItemEntity item1, ItemEntity item2)
	{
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
		}
		return false;
	}
}
