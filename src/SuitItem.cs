/*
 * Live set-bonus object for the suit pieces currently worn. AddItem and RemoveItem maintain the
 * list of worn pieces and rebuild the unlocked property bonus and the active effects from it.
 * WrapHurtData runs the IncreaseData hook, then each active, enabled effect. When the last piece
 * is removed, the object destroys itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[AddComponentMenu("Mini/Item/SetItem")]
public class SuitItem : MonoBehaviour
{
    public string suitName;
    public string prefix;
    public RarityType rarity;
    public List<SuitItemPropertyData> properties = new List<SuitItemPropertyData>();
    public List<SuitItemEffectNeedCount> effectNeedCounts = new List<SuitItemEffectNeedCount>();
    /// <summary>
    /// 装备的套装
    /// </summary>
    public List<BaseItem> items = new List<BaseItem>();

    private List<AEffect> effects = new List<AEffect>();
    private PropertyEntity _property;


    #region 方法
    /// <summary>
    /// Gives every configured effect the wearing character; entries with no effect are skipped.
    /// </summary>
    public void Init(BaseCharactor charactor)
    {
        for (int i = 0; i < effectNeedCounts.Count; i++)
        {
            if (effectNeedCounts[i].effect != null)
            {
                effectNeedCounts[i].effect.cha = charactor;
            }
        }
    }
    /// <summary>
    /// Null until the first AddItem, since only CalculateProperty creates it.
    /// </summary>
    public virtual PropertyEntity GetPropertyAddition()
    {
        return _property;
    }

    public virtual void WrapHurtData(HurtData hurtData)
    {
        IncreaseData(hurtData);
        DoHurtData(hurtData);
    }

    protected virtual void IncreaseData(HurtData hd)
    {

    }

    protected virtual void DoHurtData(HurtData hurtData)
    {
        for (int i = 0; i < effects.Count; i++)
        {
            if (effects[i] != null && effects[i].enabled)
            {
                effects[i].WrapHurtData(hurtData);
            }
        }
    }

    /// <summary>
    /// Duplicates are ignored; each new piece recomputes all bonuses from scratch.
    /// </summary>
    public void AddItem(BaseItem item)
    {
        if (!items.Contains(item))
        {
            items.Add(item);
            CalculateProperty();
            CalculateEffect();
        }
    }
    public void RemoveItem(BaseItem item)
    {
        if (items.Contains(item))
        {
            items.Remove(item);
            if (items.Count == 0)
            {
                // Unity carries out Destroy at the end of the frame, so the object still exists
                // for the rest of the current call.
                RemoveSelf();
            }
            else
            {
                CalculateProperty();
                CalculateEffect();
            }
        }
    }
    /// <summary>
    /// Adds each bonus whose needCount the worn count reaches; with bonuses needing 2 and 4 and
    /// three pieces worn, only the first applies.
    /// </summary>
    void CalculateProperty()
    {
        _property = new PropertyEntity();
        for (int i = 0; i < properties.Count; i++)
        {
            if (properties[i].needCount <= items.Count)
            {
                _property.Add(properties[i].property, properties[i].value);
            }
        }
    }
    /// <summary>
    /// Every entry's ban flag is rewritten on each call, unbanning the reached effects and banning
    /// the rest.
    /// </summary>
    void CalculateEffect()
    {
        effects.Clear();
        for (int i = 0; i < effectNeedCounts.Count; i++)
        {
            if (effectNeedCounts[i].needCount <= items.Count)
            {
                effectNeedCounts[i].effect.ban = false;
                effects.Add(effectNeedCounts[i].effect);
            }
            else
            {
                effectNeedCounts[i].effect.ban = true;
            }
        }
    }
    public void RemoveSelf()
    {
        GameObject.Destroy(gameObject);
    }
    public string GetPrefix()
    {
        return LanguageUtil.GetItemValue("suit." + suitName + ".prefix");
    }
    public string GetEffectDes(int index)
    {
        return LanguageUtil.GetItemValue("suit." + suitName + ".effect" + index + ".des");
    }
    public string GetEffectName(int index)
    {
        return LanguageUtil.GetItemValue("suit." + suitName + ".effect" + index + ".effectName");
    }
    #endregion
}
