/*
 * Lets a wounded caster feed on its current target, draining health from it in repeated bites for
 * up to eatTime seconds. Update starts the eat animation when health is below hpPercent of the
 * maximum and the target is in attack range. Each successful animation callback hurts the target,
 * heals the caster by the same amount and shows the bite effect. While _isActive, Update ends the
 * feeding once any of these holds: eatTime has passed since the first bite, the target is lost or
 * out of range, or the target is behind the caster.
 */
using UnityEngine;

/// <summary>
/// 吃肉技能，该技能为周期技能，变身后，当与目标距离达到该技能的攻击范围时，将发动攻击，在该持续阶段内，该技能不会结束，直到该技能持续时长到达。
/// 该技能为周身技能
/// </summary>
public class EatMeetSkill : ACDChaSkill
{

    public string toEatAniParam = "eat";
    public string stopAniParam = "stop_eat";
    [Tooltip("自身血量低于多少时触发")]
    public float hpPercent;
    public GameObject effectPre;//吃肉的特效
    [Tooltip("特效位置偏移量,默认单位面向右")]
    public Vector2 effectPos;//吃肉的特效位置偏移量

    public EatMeetSkillLevelData[] levelDatas;

    private GameObject _effect;
    private bool _isActive;

    void Update()
    {
        if (this.CanActive())
        {
            // hpPercent is on a 0–100 scale: 30 with maxHealth 1000 triggers below 300 health.
            if (this.cha.property.currentHealth < this.hpPercent / 100f * this.cha.property.maxHealth)
            {
                if (this.cha.currentTarget.IsValid() && CharactorUtil.InAttackArea(cha, cha.currentTarget))
                {
                    this.Active();
                }
            }
        }
        if (this._isActive)
        {
            if (this.cha != null && !this.cha.dead)
            {
                // The sound is stopped 0.3 s before the timed end, so it is already silent when
                // the feeding times out.
                if (this.lastSpellTime + this.levelDatas[this.level - 1].eatTime <= Time.time + 0.3f)
                {
                    StopSound();
                }
                if (this.lastSpellTime + this.levelDatas[this.level - 1].eatTime <= Time.time || !this.cha.currentTarget.IsValid() || !CharactorUtil.InAttackArea(cha, cha.currentTarget) || InBack())
                {
                    this.StopEat();
                }
            }
            else
            {
                StopEat();
            }

        }
    }

    private bool InBack()
    {
        // A positive dis means the target is to the left of the caster. A target to the right of a
        // left-facing caster, or to the left of a right-facing one, counts as behind.
        float dis = this.cha.transform.position.x - this.cha.currentTarget.transform.position.x;
        if (this.cha.faceDirection == DirectionType.Left && dis < 0f)
        {
            return true;
        }
        else if ((this.cha.faceDirection == DirectionType.Right && dis > 0f))
        {
            return true;
        }
        return false;
    }

    private void Active()
    {
        this.cha.behaviour.PlayOtherSkill(this.toEatAniParam, this.OnFinishToEat);
    }

    private void StopEat()
    {
        this._isActive = false;
        if (this.cha != null)
        {
            this.cha.bodyAnimator.SetTrigger(stopAniParam);
            
            this.cha.behaviour.ForceExitSkill();
        }
        this.effect.SetActive(false);
        StopSound();
    }

    private void OnFinishToEat(bool result)
    {
        if (result)
        {
            // Only the first successful callback of a feeding period sets the start time and plays
            // the sound. Later bites keep the original start, so eatTime is measured from the
            // first bite.
            if (!this._isActive)
            {
                this._isActive = true;
                this.SetLastSpellTime(Time.time);
                if (this.singleAudio != null)
                {
                    singleAudio.PlaySound(beginPlaySkillAniSound);
                }
                else if (GlobalSoundManager.instance != null)
                {
                    GlobalSoundManager.instance.PlaySound(beginPlaySkillAniSound);
                }
            }
            this.Hurt(this.cha.currentTarget, this.levelDatas[this.level - 1].damage);
            // The heal equals the damage value from the level data.
            this.cha.property.AddHp(this.levelDatas[this.level - 1].damage);
            this.effect.SetActive(true);
            Vector3 pos = this.effectPos;
            if (this.cha.faceDirection == DirectionType.Left)
            {
                // effectPos assumes the unit faces right. Facing left mirrors x, so (0.5, 0.2)
                // becomes (-0.5, 0.2).
                pos.x *= -1f;
            }
            this.effect.transform.localPosition = pos;
        }
        else
        {
            this.effect.SetActive(false);
        }
    }


    /// <summary>
    /// Created on first use, parented to the character and hidden; later calls reuse the same
    /// instance.
    /// </summary>
    private GameObject effect
    {
        get
        {
            if (this._effect == null)
            {
                this._effect = Instantiate(this.effectPre);
                effect.transform.SetParent(this.cha.transform);
                effect.transform.localScale = Vector3.one;
                this._effect.SetActive(false);
            }
            return this._effect;
        }
    }


    [System.Serializable]
    public class EatMeetSkillLevelData : BaseCDSkillLevelData
    {
        public float eatTime;
        public int damage;
    }
    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return this.levelDatas;
    }
}
