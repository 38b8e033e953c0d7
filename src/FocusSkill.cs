/*
 * Sets an attack bonus from how many live, enabled enemies are in the character's attack area,
 * checked every eighth frame. When the count changes, it recomputes a bonus that falls from the
 * level's max toward its min as enemies increase. The bonus goes into the property entity returned
 * by GetPropertyAddition, and the character's properties are refreshed. For DeloraBody bodies it
 * also fades the bow from opaque to faint as the count climbs, and sets alpha 0 while the skill is
 * at level 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class FocusSkill : ABaseSkill
{
    public List<FocusSkillLevelData> levelDatas = new List<FocusSkillLevelData>();
    /// <summary>
    /// Holds -1 while the skill is at level 0, so the first check after it is learned always counts
    /// as a change.
    /// </summary>
    private int _lastCount;
    [Tooltip("攻击力计算公式:(maxAttack-minAttack)/(factor*(enemiesCount-1)+1)+minAttack")]
    public float factor = 1;

    PropertyEntity _property = new PropertyEntity();

    private void Update()
    {
        // Runs only on frames whose number is divisible by 8.
        if (cha != null && Time.frameCount % 8 == 0)
        {
            if (level > 0)
            {
                int count = 0;
                List<BaseCharactor> list = cha.attackArea.enimies;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null && (!list[i].dead) && list[i].enableCharactor)
                    {
                        count++;
                    }
                }

                if (_lastCount != count)
                {
                    _lastCount = count;
                    if (count == 0)
                    {
                        _property.attackSpeedPercent = 0;
                    }
                    else
                    {
                        float tempLevel = levelDatas[level - 1].maxAttackPower - levelDatas[level - 1].minAttackPower;
                        // Example with min 10, max 30 and factor 1: one enemy gives 20/1 + 10 =
                        // 30, two give 20/2 + 10 = 20, four give 20/4 + 10 = 15.
                        float result = tempLevel / (factor * count - factor + 1) + levelDatas[level - 1].minAttackPower;
                        _property.attackPower = result;
                    }
                    cha.property.RefreshFiled();
                }

                // Counts above 5 leave the bow alpha at its last value.
                if (cha.bodyRoot is DeloraBody)
                {
                    DeloraBody tempBody = (DeloraBody)cha.bodyRoot;
                    if (count == 0)
                    {
                        tempBody.SetBowColorAlpha(1);
                    }
                    else if (count == 1)
                    {
                        tempBody.SetBowColorAlpha(1);
                    }
                    else if (count == 2)
                    {
                        tempBody.SetBowColorAlpha(0.8f);
                    }
                    else if (count == 3)
                    {
                        tempBody.SetBowColorAlpha(0.6f);
                    }
                    else if (count == 4)
                    {
                        tempBody.SetBowColorAlpha(0.4f);
                    }
                    else if (count == 5)
                    {
                        tempBody.SetBowColorAlpha(0.2f);
                    }
                }
            }
            else
            {
                _lastCount = -1;
                if (cha.bodyRoot is DeloraBody)
                {
                    DeloraBody tempBody = (DeloraBody)cha.bodyRoot;
                    tempBody.SetBowColorAlpha(0);
                }
            }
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

    public override object GetLevelData(int level)
    {
        // Levels out of range return null instead of throwing.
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

/// <summary>
/// Holds, per level, the character level needed and the two attack bounds used by the falloff
/// formula in Update.
/// </summary>
[System.Serializable]
public class FocusSkillLevelData
{
    public int charactorLevelNeed;

    public float minAttackPower;

    public float maxAttackPower;
}
