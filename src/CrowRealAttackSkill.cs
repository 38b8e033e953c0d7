/*
 * Adds a chance-based extra holy-damage hit on top of the owner's successful normal attacks. Once
 * the owner is set, the skill hooks the after-attack event. On each hit that is not a miss it
 * rolls against the current level's chance. On success it builds a new hit, runs it through damage
 * calculation and applies it. It can also spawn a blood effect on the target.
 */
using UnityEngine;
using System;

public class CrowRealAttackSkill : ABaseSkill
{

    [Serializable]
    public class CrowRealAttackSkillLevelData : BaseLevelData
    {
        [Tooltip("机率，百分之多少")]
        [Range(0,100)]
        public float chance;
        [Tooltip("伤害(攻击力百比分)")]
        public int attackPowerPercent;
    }

    /// <summary>
    /// Indexed by level - 1, so level 1 uses element 0; level 0 means the skill is unlearned.
    /// </summary>
    public CrowRealAttackSkillLevelData[] levelDatas;
    public NormalEffect bloodEffectPre;

    protected override void OnSetCha()
    {
        base.OnSetCha();
        cha.AddOnAfterAttackEvent(OnAfterAttackEvent);
    }

    private void OnAfterAttackEvent(HurtData hd)
    {
        // Only normal attacks qualify. The extra hit is tagged ChaSkill, so even if it raises this
        // event again it fails this check and cannot chain.
        if (level > 0 && hd.to != null && hd.fromType == HurtFromType.NormalAttack && !hd.miss)
        {
            // Random.Range with ints returns 0..99, so a chance of 30 passes on 0..29, which is 30
            // of 100 outcomes.
            if (UnityEngine.Random.Range(0, 100) < levelDatas[level - 1].chance)
            {
                HurtData newHD = new HurtData();
                newHD.from = cha;
                newHD.to = hd.to;
                newHD.hurtType = HurtType.HolyDamage;
                // For example, attackPower 200 and attackPowerPercent 50 give 200 * 50 / 100 = 100
                // holy damage before CalculateHurtData adjusts it.
                newHD.point = cha.property.attackPower * levelDatas[level - 1].attackPowerPercent / 100f;
                newHD.skill = this;
                newHD.fromType = HurtFromType.ChaSkill;
                newHD.showBloodEXF = false;
                newHD = CharactorUtil.CalculateHurtData(newHD);
                CharactorUtil.Hurt(newHD);
                if (bloodEffectPre != null)
                {
                    NormalEffect effect = GameObject.Instantiate<NormalEffect>(bloodEffectPre);
                    effect.transform.SetParent(hd.to.transform);
                    effect.transform.position = hd.to.middlePoint.transform.position;
                    Vector3 scale = Vector3.one;
                    // The effect is mirrored when the target stands left of the owner, so it faces
                    // away from the attacker.
                    if (hd.to.transform.position.x < cha.transform.position.x)
                    {
                        scale.x = -1;
                    }
                    effect.transform.localScale = scale;
                    effect.Active();
                }
            }
        }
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
