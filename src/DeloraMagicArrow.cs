/*
 * Fires magic bullets at enemies whenever the cooldown allows and the current target is in attack
 * range. With an animation parameter set, it plays that skill animation and shoots when the
 * animation finishes. Without one, it waits for the owner's next normal attack animation to end
 * and then shoots. Higher levels with more than one arrow pick distinct random enemies inside the
 * attack radius. Each bullet's power combines a flat value with a share of attack power.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DeloraMagicArrow : ACDChaSkill
{
    [Serializable]
    public class DeloraMagicArrowLevelData : BaseCDSkillLevelData
    {
        public int arrowCount;
        public int power;
        public float attackPowerPercent;
    }

    public DeloraMagicArrowLevelData[] levelDatas;

    public MagicBullet magicBullet;
    public string magicArrowAniParam = "magic_arrow";

    /// <summary>
    /// Set while a finish-attack proxy is registered, so Update does not re-register it on every
    /// frame before the attack animation ends.
    /// </summary>
    private bool _waitToAttack = false;
    private BaseCharactor temp;

    private void Update()
    {
        if (CanActive() && CharactorUtil.IsValid(cha.currentTarget) && CharactorUtil.InAttackArea(cha, cha.currentTarget))
        {
            Active();
        }

    }

    private void Active()
    {
        // With no skill animation, the arrows ride on the normal attack. The cooldown timestamp is
        // set only in OnFinishAttackAni, once that animation ends.
        if (magicArrowAniParam == null || magicArrowAniParam == string.Empty)
        {
            //没有动画的直接走默认攻击（近战），攻击力因为什么都没加的原因是一样的数值
            if (!_waitToAttack)
            {
                RecordDirectParam("Active");
                _waitToAttack = true;
                cha.behaviour.SetOnFinishAttackAnimationProx(OnFinishAttackAni);
            }

        }
        else
        {
            if (PlayOtherSkill(magicArrowAniParam, OnFinishMagicArrow))
            {
                // Attack speed is a percent, so 150 plays the skill animation at 1.5x speed.
                float percent = cha.property.attackSpeedPercent / 100f;
                cha.bodyAnimator.speed = percent;
                RecordDirectParam("Active");
            }
        }
    }

    private void OnFinishAttackAni()
    {
        _waitToAttack = false;
        // Clearing the proxy keeps later normal attacks from firing arrows again until Active
        // registers it anew.
        cha.behaviour.SetOnFinishAttackAnimationProx(null);
        SetLastSpellTime(Time.time);
        OnFinishMagicArrow(true);
    }

    private void OnFinishMagicArrow(bool result)
    {
        if (result)
        {
            //寻找目标
            List<BaseCharactor> targets = new List<BaseCharactor>();
            if (levelDatas[level - 1].arrowCount > 1)
            {
                List<BaseCharactor> fits = new List<BaseCharactor>();
                for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
                {
                    temp = GameScriptManager.instance.allChasList[i];

                    //敌对
                    if (CharactorUtil.IsValid(temp) && temp.camp != cha.camp)
                    {
                        // Squared distances skip the square root. The Vector3 difference converts
                        // to Vector2 here, so depth on z is ignored.
                        float related = Vector2.SqrMagnitude(temp.transform.position - cha.transform.position);
                        if (related < cha.property.attackRadius * cha.property.attackRadius)
                        {
                            fits.Add(temp);
                        }
                    }
                }

                // Draws without replacement, so no enemy gets two arrows. With 3 arrows and only 2
                // enemies in range, the loop stops at 2.
                while (targets.Count < levelDatas[level - 1].arrowCount)
                {
                    if (fits.Count == 0)
                    {
                        break;
                    }
                    int index = UnityEngine.Random.Range(0, fits.Count);
                    targets.Add(fits[index]);
                    fits.RemoveAt(index);
                }
            }
            else
            {
                targets.Add(cha.currentTarget);
            }

            for (int i = 0; i < targets.Count; i++)
            {
                MagicBullet bullet = (MagicBullet)GameObject.Instantiate(magicBullet, cha.bodyRoot.shootPoint.position, cha.bodyRoot.shootPoint.rotation);
                bullet.owner = cha;
                bullet.skill = this;
                bullet.target = targets[i];
                bullet.hurtType = hurtType;
                // For example, power 10 plus attackPower 200 * 50 / 100 gives 110. The int cast
                // truncates any fraction.
                bullet.power = (int)(levelDatas[level - 1].power
                    + cha.property.attackPower * levelDatas[level - 1].attackPowerPercent / 100f
                    );
                bullet.forceNormalAttack = true;
                bullet.Fire();
            }

        }
    }

    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return levelDatas;
    }

}
