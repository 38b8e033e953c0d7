/*
 * A passive skill that turns the number of live, enabled enemies or friends in the owner's attack
 * area into a bonus on one property. Every fifth frame, Update copies a and b from the current
 * level and counts the list chosen by type. Only when that count changes is the value recomputed
 * and the owner's property fields refreshed. GetPropertyAddition hands the resulting entity to the
 * owner's property system.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class NormalFocusSkill : ABaseSkill
{

    public PropertyType property;

    [Tooltip("系数,数值关联当前等级数据")]
    [ReadOnly]
    public float a = 1;

    [Tooltip("常数,线性时有用，数值关联当前等级数据")]
    [ReadOnly]
    public float b;

    public FocusSkillCalType type;

    public List<NoramlFocusSkillLevelData> levelDatas = new List<NoramlFocusSkillLevelData>();

    private PropertyEntity _property = new PropertyEntity();

    private int _lastCount;


    void Update()
    {
        if ((cha != null) && cha.enableCharactor)
        {
            // Runs on every fifth frame only, and level must be at least 1 because levelDatas is
            // indexed at level-1.
            if ((level > 0) && (Time.frameCount % 5 == 0))
            {
                a = levelDatas[level - 1].a;
                b = levelDatas[level - 1].b;
                switch (type)
                {
                    case FocusSkillCalType.EnemyInversely:
                        DoInversely(cha.attackArea.enimies);
                        break;
                    case FocusSkillCalType.FriendInversely:
                        DoInversely(cha.attackArea.friends);
                        break;
                    case FocusSkillCalType.Enemylinear:
                        Dolinear(cha.attackArea.enimies);
                        break;
                    case FocusSkillCalType.Friendlinear:
                        Dolinear(cha.attackArea.friends);
                        break;
                }
            }
        }
    }

    private void DoInversely(List<BaseCharactor> list)
    {
        int count = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if ((list[i] != null) && (!list[i].dead) && list[i].enableCharactor)
            {
                count++;
            }
        }
        // _lastCount is shared by both modes and starts at 0, so nothing is written until the
        // count first differs from 0.
        if (_lastCount != count)
        {
            _lastCount = count;
            if (count == 0)
            {
                _property.Set(property, 0);
            }
            else
            {
                float v = levelDatas[level - 1].maxValue - levelDatas[level - 1].minValue;
                // Example: with min 10, max 30 and a 0.5, one unit gives 20/1+10=30 and three
                // units give 20/2+10=20, so the bonus falls from max toward min as the count
                // grows.
                float p = v / (a * count - a + 1) + levelDatas[level - 1].minValue;
                _property.Set(property, p);
            }
            cha.property.RefreshFiled();
        }
    }


    private void Dolinear(List<BaseCharactor> list)
    {
        int count = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if ((list[i] != null) && (!list[i].dead) && list[i].enableCharactor)
            {
                count++;
            }
        }
        if (_lastCount != count)
        {
            _lastCount = count;
            // Example: a 2 and b 1 with three counted units gives 7.
            float value = a * count + b;
            _property.Set(property, value);
            cha.property.RefreshFiled();
        }
    }

    public override PropertyEntity GetPropertyAddition()
    {
        return _property;
    }

    public override int GetMaxLevel()
    {
        return levelDatas.Count;
    }

    /// <summary>
    /// Levels are 1-based. A level outside 1..Count returns null here and 0 from
    /// CharactorLevelNeed.
    /// </summary>
    public override object GetLevelData(int level)
    {
        if (level < 1 || level > GetMaxLevel())
        {
            return null;
        }
        return levelDatas[level - 1];
    }

    public override int CharactorLevelNeed(int level)
    {
        if (level < 1 || level > GetMaxLevel())
        {
            return 0;
        }
        return levelDatas[level - 1].charactorLevelNeed;
    }
}

[Serializable]
public class NoramlFocusSkillLevelData
{
    public int charactorLevelNeed;
    public float minValue;
    public float maxValue;
    public float a;
    public float b;

}
