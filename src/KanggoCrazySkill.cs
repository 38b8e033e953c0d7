/*
 * Raises attack power and attack speed in steps as the character loses health, and fades in a
 * dynamic sprite layer to match. The bonus is kept in _property and read through
 * GetPropertyAddition. Update recomputes it every eighth frame and refreshes the character's
 * properties only when the step count changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class KanggoCrazySkill : ABaseSkill
{
    [System.Serializable]
    public class KanggoCrazySkillLevelData : BaseLevelData
    {
        public float hpLostPercent;
        public float attackSpeedPercent;
        public float attackPower;
    }

    public List<KanggoCrazySkillLevelData> levelDatas = new List<KanggoCrazySkillLevelData>();
    private PropertyEntity _property = new PropertyEntity();

    /// <summary>
    /// When set, the full step count is used regardless of health.
    /// </summary>
    [HideInInspector]
    public bool alwaysCrazy;

    private int _lastCount;

    void Update()
    {
        if(cha != null)
        {
            if(cha.dead)
            {
                cha.bodyRoot.SetDynamicSpriteRendersAlpha(0);
            }
            else
            {
                if(Time.frameCount % 8 == 0)
                {
                    if(level > 0)
                    {
                        float lostHpPercent = 0;
                        int count = 0;
                        if(alwaysCrazy)
                        {
                            // The full step count, for example 100 / 10 = 10 steps.
                            count = (int)(100 / levelDatas[level - 1].hpLostPercent);
                        }
                        else
                        {
                            // For example, maxHealth 1000 with currentHealth 600 gives 40 percent
                            // lost; with hpLostPercent 10 that is 4 steps.
                            lostHpPercent = (cha.property.maxHealth - cha.property.currentHealth) / cha.property.maxHealth * 100;
                            count = (int)(lostHpPercent / levelDatas[level - 1].hpLostPercent);
                        }
                        _property.attackPower = count * levelDatas[level - 1].attackPower;
                        _property.attackSpeedPercent = count * levelDatas[level - 1].attackSpeedPercent;
                        if(count != _lastCount)
                        {
                            _lastCount = count;
                            // The refresh runs only when the step count changes, which picks up
                            // the new _property values.
                            cha.property.RefreshFiled();

                            var maxCount = (int)(100 / levelDatas[level - 1].hpLostPercent);

                            if(alwaysCrazy)
                            {
                                cha.bodyRoot.SetDynamicSpriteRendersAlpha(1);
                            }
                            else
                            {
                                if(count > 0)
                                {
                                    if(lostHpPercent > 70)
                                    {
                                        cha.bodyRoot.SetDynamicSpriteRendersAlpha(1);
                                    }
                                    else
                                    {
                                        // The alpha rises with the step count; 4 of 10 steps gives
                                        // 0.8 / 10 * 4 + 0.2 = 0.52.
                                        cha.bodyRoot.SetDynamicSpriteRendersAlpha(0.8f / maxCount * count + 0.2f);
                                    }
                                }
                                else
                                {
                                    cha.bodyRoot.SetDynamicSpriteRendersAlpha(0);
                                }
                            }
                        }
                    }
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
        // Out-of-range levels, including 0, return null here instead of indexing.
        if (level < 1 || level > GetMaxLevel())
            return null;

        return levelDatas[level - 1];
    }

    public override int CharactorLevelNeed(int level)
    {
        if (level < 1 || level > GetMaxLevel())
            return 0;

        return levelDatas[level - 1].characorLevelNeed;
    }
}
