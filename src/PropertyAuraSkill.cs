/*
 * An aura that gives friends of the owner's camp the property entity for the current level, or
 * gives enemies that entity negated, depending on targetType.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropertyAuraSkill : AuraSkill
{

    public PropertyEntity levelAdd;

    public int chaLevelNeedAdd;

    public List<PropertyEntity> levelDatas = new List<PropertyEntity>();

    public List<int> characorLevelNeeds = new List<int>();

    /// <summary>
    /// Any other combination of targetType and camp, or a level outside 1..Count, yields null,
    /// meaning no addition.
    /// </summary>
    public override PropertyEntity GetPropertyAdditionForTarget(BaseCharactor target)
    {
        if ((targetType == AuraTargetType.Friend && (target.camp == cha.camp)) ||
            (targetType == AuraTargetType.AllEnemies && (target.camp != cha.camp)))
        {
            if (level > 0 && level <= GetMaxLevel())
            {
                if (targetType == AuraTargetType.Friend) {
                    return levelDatas[level - 1];
                }
                else {
                    return levelDatas[level - 1]*-1;
                }
            }
            return null;
        }
        return null;
    }

    public override void UpLevel()
    {
        if (level < GetMaxLevel())
        {
            level++;
        }
    }

    public override int GetMaxLevel()
    {
        return levelDatas.Count;
    }

    /// <summary>
    /// characorLevelNeeds is indexed in parallel with levelDatas.
    /// </summary>
    public override int CharactorLevelNeed(int level)
    {
        if (level > 0 && level <= GetMaxLevel())
        {
            return characorLevelNeeds[level - 1];
        }
        return 0;
    }

    /// <summary>
    /// Levels above the maximum are clamped: with three entries, level 5 returns entry 3. Levels
    /// below 1 return null.
    /// </summary>
    public override object GetLevelData(int level)
    {
        if (level < 1)
        {
            return null;
        }
        if (level > GetMaxLevel())
        {
            level = GetMaxLevel();
        }
        return levelDatas[level - 1];
    }
}
