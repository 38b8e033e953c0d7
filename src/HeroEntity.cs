/*
 * Serializable snapshot of a hero: name, lock flag, level, exp, stars, soul count, and
 * slot-indexed skill and item lists where null marks an empty slot. The BaseCharactor constructor
 * copies a live character into this form through SetSkill and SetItem. Later changes use the
 * index-based Set/Get/Remove methods or the type-based AddItem and GetItem.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class HeroEntity:BaseEntity
{
    public string heroName;
    public bool locked;
    public int level;
    public int exp;
    public int starCount;
    public int soulcount;
    public List<SkillEntity> skills = new List<SkillEntity>();
    public List<ItemEntity> items = new List<ItemEntity>();

    public HeroEntity()
    {
    }

    public HeroEntity(BaseCharactor hero)
    {
        // A null hero leaves every field at its default and both lists empty.
        if (hero != null)
        {
            this.heroName = hero.charactorName;
            for (int i = 0; i < hero.skillManager.skillPres.Length; i++)
            {
                if (hero.skillManager.skillPres[i] != null)
                {
                    SkillEntity skillEntity = new SkillEntity();
                    skillEntity.skillName = hero.skillManager.skillPres[i].skillName;
                    // The level comes from the first learned skill with the same name, and stays
                    // at its default when no learned skill matches.
                    if (hero.skillManager.skills != null)
                    {
                        for (int j = 0; j < hero.skillManager.skills.Count; j++)
                        {
                            if (hero.skillManager.skills[j] != null && hero.skillManager.skills[j].skillName == skillEntity.skillName)
                            {
                                skillEntity.level = hero.skillManager.skills[j].level;
                                break;
                            }
                        }
                    }
                    // Keeps the skillPres slot index, so an empty slot becomes a null entry
                    // instead of shifting later skills down.
                    SetSkill(i, skillEntity);
                }
                else
                {
                    SetSkill(i, null);
                }
            }


            // Item slots are copied the same way, with null for empty slots and each item
            // converted through the ItemEntity(BaseItem) constructor.
            for (int i = 0; i < hero.itemManager.items.Count; i++)
            {
                if (hero.itemManager.items[i] != null)
                {
                    ItemEntity itemEntity = new ItemEntity(hero.itemManager.items[i]);
                    SetItem(i, itemEntity);
                }
                else
                {
                    SetItem(i, null);
                }
            }

            // Levels of 1 or below are stored as 1.
            if (hero.property.level > 1)
            {
                this.level = hero.property.level;
            }
            else
            {
                this.level = 1;
            }
            this.exp = hero.property.experience;
            starCount = hero.property.starCount;
            soulcount = hero.property.soulCount;
        }
    }

    /// <summary>
    /// Replaces the first non-null item whose type matches. A null item removes that entry instead,
    /// which shifts later indexes down. With no match, a non-null item is appended.
    /// </summary>
    public void AddItem(ItemEntity item,ItemType type)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] != null && items[i].type==type)
            {
                if (item != null)
                {
                    items[i] = item;
                }
                else
                {
                    items.RemoveAt(i);
                }
                return;
            }
        }
        if (item != null)
        {
            items.Add(item);
        }
    }

    /// <summary>
    /// Negative indexes return false. Past the end, nulls pad up to the index: with Count 2 and
    /// index 4, null goes in at 2 and 3 and the item at 4.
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
            return true;

        }
        items[index] = item;
        return true;
    }
    /// <summary>
    /// Uses the same padding rule as SetItem, applied to skills.
    /// </summary>
    public bool SetSkill(int index, SkillEntity skill)
    {
        if (index < 0)
        {
            return false;
        }
        if (index >= skills.Count)
        {
            for (int i = skills.Count; i < index; i++)
            {
                skills.Add(null);
            }
            skills.Add(skill);
            return true;

        }
        skills[index] = skill;
        return true;
    }

    /// <summary>
    /// 获得指定位置上的技能实例
    /// </summary>
    public SkillEntity GetSkillAt(int index)
    {
        // Out-of-range indexes give null instead of throwing.
        if (index >= skills.Count || index < 0)
        {
            return null;
        }
        return skills[index];
    }

    /// <summary>
    /// 获得指定类型装备实例
    /// </summary>
    public ItemEntity GetItem(ItemType itemType)
    {
        // Matches on the prefab type looked up in ItemResourceManager. Entries whose prefab is
        // missing are skipped, and the first match is returned, or null.
        ItemEntity item = null;
        for (int i = 0; i < items.Count; i++)
        {

            if (items[i] != null)
            {
                BaseItem baseItem = ItemResourceManager.GetItem(items[i].itemName);
                if (baseItem != null && baseItem.type == itemType)
                {
                    item = items[i];
                    break;
                }
            }
        }
        return item;
    }
    /// <summary>
    /// 获得指定位置上的装备实例
    /// </summary>
    public ItemEntity GetItemAt(int index)
    {
        if (index >= items.Count || index < 0)
        {
            return null;
        }
        return items[index];
    }

    /// <summary>
    /// 去除指定位置的装备实例
    /// </summary>
    public void RemoveItem(int index)
    {
        // Sets the slot to null without shrinking the list, so other indexes stay in place. An
        // index at or past Count does nothing.
        if (index < items.Count)
        {
            if (items[index] != null)
            {
                items[index] = null;
            }
        }
    }

    /// <summary>
    /// 去除指定位置的技能实例
    /// </summary>
    public void RemoveSkill(int index)
    {
        // Same as RemoveItem, applied to the skills list.
        if (index < skills.Count)
        {
            if (skills[index] != null)
            {
                skills[index] = null;
            }
        }
    }

}
