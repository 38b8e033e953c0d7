/*
 * Adds Avalon-specific equipment boosts. When the wearer's charactorName matches heroName, it
 * finds the stun and magic-shield skills, raises their multipliers and supplies a shield prefab
 * through a proxy. While the shield skill is active and the effect is not banned, Update regularly
 * damages every valid enemy inside an ellipse around the wearer for a share of the wearer's
 * current health. OnDestroy sets the multipliers back to 1 and clears the proxy, so the boosts
 * last only as long as this effect exists.
 */
using UnityEngine;

public class AvalonItemEffect : AEffect
{
    public string heroName = "Avalon";

    [Header("装备该装备后，晕眩范围提高到原来的倍数")]
    public float stunRingScale = 1.3f;

    [Header("装备该装备后，晕眩伤害提高到原来的倍数")]
    public float stunDamageMul = 1.5f;

    [Header("装备该装备后，魔法盾抵挡伤害提高到原来的倍数")]
    public float sheildPowerMul = 1.5f;

    [Header("对敌人造成英雄当前血量的百分比伤害")]
    [Range(0, 100)]
    public float currentHPPercentDamage = 3;
    public float shieldDamgeInterval = 0.3f;
    public MagicShieldEffect shieldEffectPre;
    public bool showValueTip;
    public HurtType shieldHurtType;
    public bool drawRange;
    public Vector2 shieldDamageRadius;
    public float offSetY;

    /// <summary>
    /// Both skills are cached from the wearer's skill list; the loop has no break, so if several
    /// skills of one type exist, the last one is kept.
    /// </summary>
    private AvalonStunSkill stunSkill;
    private MagicShieldSkill shieldSkill;

    private float nextCheckTime;
    private BaseCharactor temp;
    protected override void OnSetCha(BaseCharactor charactor)
    {
        base.OnSetCha(charactor);

        if (charactor.charactorName == heroName)
        {
            for (int i = 0; i < charactor.skillManager.skills.Count; i++)
            {
                if (charactor.skillManager.skills[i] is AvalonStunSkill)
                {
                    stunSkill = (AvalonStunSkill)charactor.skillManager.skills[i];
                }
                else if (charactor.skillManager.skills[i] is MagicShieldSkill)
                {
                    shieldSkill = (MagicShieldSkill)charactor.skillManager.skills[i];
                }
            }

            if (stunSkill != null)
            {
                stunSkill.stunRingScale = stunRingScale;
                stunSkill.damageMul = stunDamageMul;
            }
            if (shieldSkill != null)
            {
                shieldSkill.powerMul = sheildPowerMul;
                shieldSkill.SetGetShieldPreProxy(OnGetShieldPre);
            }
        }
    }

    /// <summary>
    /// This is handed to the shield skill as a proxy; returning null while banned means no shield
    /// prefab is supplied from here.
    /// </summary>
    private MagicShieldEffect OnGetShieldPre()
    {
        if (ban)
            return null;
        return shieldEffectPre;
    }

    private void Update()
    {
        if (!ban && (shieldSkill != null && shieldSkill.isActive && nextCheckTime < Time.time))
        {
            // The next check time is set before scanning, so the damage pulse fires at most once
            // per shieldDamgeInterval, e.g. every 0.3 s.
            nextCheckTime = Time.time + shieldDamgeInterval;
            for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
            {
                temp = GameScriptManager.instance.allChasList[i];
                if (CharactorUtil.IsValid(temp) && temp.camp != cha.camp && InDamageRange(temp.transform.position))
                {
                    Attack(temp);
                }
            }
        }
    }

    bool InDamageRange(Vector2 pos)
    {
        // A zero radius on either axis disables the area, which also avoids dividing by zero
        // below.
        if (shieldDamageRadius.x == 0f || shieldDamageRadius.y == 0f)
            return false;
        float dx = pos.x - cha.transform.position.x;
        float dy = pos.y - cha.transform.position.y - this.offSetY;
        // Ellipse test centred offSetY above the wearer: with radii (2, 1), a target at dx 1 and
        // dy 0.5 gives 0.25 + 0.25 = 0.5, which is inside.
        if (Mathf.Pow(dx / shieldDamageRadius.x,2) + Mathf.Pow(dy / shieldDamageRadius.y,2) <= 1)
            return true;
        return false;
    }

    void Attack(BaseCharactor target)
    {
        HurtData hd = new HurtData();
        hd.from = cha;
        hd.to = target;
        hd.showValueTip = showValueTip;
        hd.hurtType = shieldHurtType;
        hd.fromType = HurtFromType.Effect;
        hd.effect = this;
        // Damage is a percentage of the wearer's current health, truncated to int: 1000 HP at 3
        // percent gives 30.
        hd.point = (int)(cha.property.currentHealth * this.currentHPPercentDamage / 100f);
        CharactorUtil.CalculateHurtData(hd);
        CharactorUtil.Hurt(hd);
    }
    protected override void OnDestroy()
    {
        if (stunSkill != null)
        {
            stunSkill.stunRingScale = 1;
            stunSkill.damageMul = 1;
        }
        if(shieldSkill != null)
        {
            shieldSkill.powerMul = 1;
            shieldSkill.SetGetShieldPreProxy(null);
        }
        base.OnDestroy();
    }

    private void OnDrawGizmos()
    {
        if (drawRange)
        {
            Gizmos.color = Color.green;
            Vector3 center = this.transform.position;
            center.y = center.y + this.offSetY;
            Gizmos.DrawWireCube(center, this.shieldDamageRadius * 2f);
        }
    }

}
