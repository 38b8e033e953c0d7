/*
 * A passive bounce: after a plain normal attack it may fire a KaitoMulBullet from the struck
 * target toward one other enemy nearby. TriggerByTarget is also called by KaitoFlyKnifeSkill. The
 * bullet receives this skill's damage, count and decrease settings.
 */
using UnityEngine;
using System.Collections.Generic;

public class KaitoMulAttackSkill : ABaseSkill
{
    [System.Serializable]
    public class KaitoMulAttackSkillLevelData : BaseLevelData
    {
        public float chancePercent;
        public int count;
        public float damageDecreasingPercent;
    }

    public Vector2 radius;
    public KaitoMulBullet kaitoMulBulletPre;

    [HideInInspector]
    public bool isNormalAttack = false;

    /// <summary>
    /// Multiplies chancePercent; 20 times 1.5 gives a 30 percent roll.
    /// </summary>
    [HideInInspector]
    public float chanceMul = 1f;

    public KaitoMulAttackSkillLevelData[] levelDatas = null;

    private BaseCharactor temp;

    private void OnAfterAttack(HurtData hd)
    {
        if (hd.fromType == HurtFromType.NormalAttack && level > 0)
        {
            // Normal-attack hurt that carries a skill or effect does not trigger the bounce.
            if (hd.skill != null || hd.effect != null)
                return;

            var hitTarget = hd.to;
            TriggerByTarget(hitTarget, hd.crit);
        }
    }

    public void TriggerByTarget(BaseCharactor target, bool crit)
    {
        if(level > 0 && target != null)
        {
            if (Random.Range(0f, 100f) <= levelDatas[level - 1].chancePercent * chanceMul)
            {
                List<string> targetList = new List<string>();
                for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
                {
                    temp = GameScriptManager.instance.allChasList[i];
                    if (temp != target)
                    {
                        if(CharactorUtil.IsValid(temp) && temp.camp != cha.camp)
                        {
                            float chaXDis = temp.transform.position.x - target.transform.position.x;
                            float chaYDis = temp.transform.position.y - target.transform.position.y;
                            // Ellipse test around the struck target. With radius (2, 1), an enemy
                            // 1 unit away in x and 0.5 in y scores 0.25 + 0.25 = 0.5, so it
                            // qualifies.
                            if(chaXDis * chaXDis / (radius.x * radius.x) + chaYDis * chaYDis / (radius.y * radius.y) <= 1)
                            {
                                targetList.Add(temp.id);
                            }
                        }
                    }
                }

                if(targetList.Count > 0)
                {
                    // One qualifying enemy is picked at random. The struck target itself is
                    // excluded, so with no neighbours nothing fires.
                    Active(target.middlePoint.position, targetList[Random.Range(0, targetList.Count)], crit);
                }
            }
        }
    }

    private void Active(Vector3 pos, string targetId, bool crit)
    {
        var mulObj = Object.Instantiate(kaitoMulBulletPre) as KaitoMulBullet;
        mulObj.isNormalAttack = isNormalAttack;
        mulObj.from = cha;
        mulObj.radius = radius;
        mulObj.damage = cha.property.attackPower;
        if(crit)
        {
            // On a crit the base damage is scaled by critAttackPercent; attack 40 at 200 percent
            // gives 80.
            mulObj.damage *= cha.property.critAttackPercent / 100;
        }
        mulObj.camp = cha.camp;
        mulObj.transform.position = pos;
        mulObj.hurtType = hurtType;
        mulObj.kaitoSkill = this;
        mulObj.count = levelDatas[level - 1].count;
        mulObj.damageDecreasingPercent = levelDatas[level - 1].damageDecreasingPercent;
        mulObj.Fire(targetId);
    }

    protected override void OnSetCha()
    {
        base.OnSetCha();
        // Registers the after-attack hook as soon as the owning character is set.
        cha.AddOnAfterAttackEvent(OnAfterAttack);
    }

    public override int GetMaxLevel()
    {
        return levelDatas.Length;
    }

    public override object GetLevelData(int level)
    {
        return levelDatas[level - 1];
    }

    public override int CharactorLevelNeed(int level)
    {
        return levelDatas[level - 1].characorLevelNeed;
    }
}
