/*
 * Heals one ally below a health threshold by applying a five-second CureBuff whose amount is the
 * level value plus magicPower times magicPowerMultiplier. Update picks the target, Active plays
 * the animation and stores the target id, and OnFinishSkillAni resolves the id and adds the buff.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SingleCureSkill : ACDChaSkill
{
    public CureBuff cureBuffPre;

    public ValueCDSkillLevelData[] levelDatas;

    private string _targetId;

    [Tooltip("低于最大血量的多少倍数后才会加血")]
    [Range(0, 1)]
    public float hpFactor = 0.5f;

    private BaseCharactor temp;

    private List<BaseCharactor> tempHeros = new List<BaseCharactor>();

    void Update()
    {
        if (CanActive())
        {
            // A non-hero caster takes the first qualifying ally in list order. A hero caster
            // collects qualifying heroes that are not mirrors and picks one at random, falling
            // back to the first qualifying ally when there are none.
            BaseCharactor bc = null;
            tempHeros.Clear();

            for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
            {
                temp = GameScriptManager.instance.allChasList[i];
                if (temp != null)
                {
                    if (temp.camp == cha.camp)
                    {
                        if (!temp.invincible)
                        {
                            if (CharactorUtil.IsValid(temp))
                            {
                                if (temp.property.currentHealth < temp.property.maxHealth*hpFactor)
                                {
                                    if (cha != null && cha.hero)
                                    {
                                        if (temp.hero && !temp.iSMirroring)
                                        {
                                            tempHeros.Add(temp);
                                        }

                                        if (bc == null)
                                        {
                                            bc = temp;
                                        }
                                    }
                                    else
                                    {
                                        bc = temp;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (cha != null && cha.hero && tempHeros.Count > 0)
            {
                bc = tempHeros[UnityEngine.Random.Range(0, tempHeros.Count)];
            }

            if (bc != null)
            {
                Active(bc.id);
            }
        }
    }

    void Active(string targetId)
    {
        if (PlaySkill(OnFinishSkillAni))
        {
            RecordDirectParam("Active", targetId);
            _targetId = targetId;
        }
    }

    void OnFinishSkillAni(bool result)
    {
        if (result)
        {
            CureBuff buff = Instantiate<CureBuff>(cureBuffPre);
            buff.timeLength = 5;
            // Worked case: level value 20, magicPower 30 and multiplier 0.5 give 20 + 15 = 35.
            buff.amount = levelDatas[level - 1].value + cha.property.magicPower*magicPowerMultiplier;
            // The target is looked up again after the animation; if it no longer resolves, no buff
            // is applied.
            BaseCharactor target = (BaseCharactor) GameScriptManager.instance.GetScript(_targetId);
            if (target != null)
            {
                target.buffManager.AddBuff(buff);
            }
        }
    }

    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return levelDatas;
    }
}
