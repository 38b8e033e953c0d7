/*
 * Carries a single hit from an owner to a target: subclasses move the bullet, call OnHit when it
 * lands, then call RemoveSelf to end it. OnHit builds a HurtData, either as a crit for shots
 * without a skill or from power, hurtType and skill. It then adds visuals with DoHurtData, applies
 * the hurt, adds an optional buff and plays an impact sound chosen by armor type. Removal waits
 * stayTime, then hands the bullet to OnRemoveEventProxy if one is set and destroys it otherwise.
 * GetHitPoint turns hitPosition into a world position on the target.
 */
using UnityEngine;
using System;

public class BaseBullet : MonoBehaviour
{

    public string bulletName;
    [HideInInspector]
    public BaseCharactor owner;

    public SoundData[] beginSounds;
    public SoundData[] attackClotheArmors;
    public SoundData[] attackPlateArmors;
    public SoundData[] hitBgSounds;


    public BaseBuff buffPre;
    public float buffTime;

    /// <summary>
    /// When set, DestroySelf calls this instead of destroying the object, so the bullet's fate is
    /// left to whoever assigned it.
    /// </summary>
    public Action<BaseBullet> OnRemoveEventProxy { get; set; }


    [Tooltip("攻击部位")]
    public PositionType hitPosition = PositionType.Top;
    [Tooltip("攻击到目标身上的特效")]
    public NormalEffect attackEffect;
    public float effectTime = 1.0f;
    public bool showNormalAttackEffect = false;
    [Tooltip("消失前保持时间")]
    public float stayTime = 0.1f;

    public HurtType hurtType;

    public Vector3 attackPointOffSet;
    private BaseCharactor _target;
    private int _power;
    private ABaseSkill _skill;

    public ABaseSkill skill
    {
        get { return _skill; }
        set { _skill = value; }
    }

    public BaseCharactor target
    {
        get { return _target; }
        set { _target = value; }
    }
    public int power
    {
        get { return _power; }
        set { _power = value; }
    }

    /// <summary>
    /// Makes a bullet that carries a skill report its damage as NormalAttack instead of ChaSkill.
    /// </summary>
    public bool forceNormalAttack { get; set; }

    public virtual void Fire()
    {

        gameObject.SetActive(true);
    }

    public void DoHurtData(HurtData hd)
    {
        hd.skill = skill;
        hd.showBloodEXF = showNormalAttackEffect;
        if (attackEffect != null && hd.from != null && hd.to != null)
        {
            NormalEffect effect = Instantiate(attackEffect) as NormalEffect;
            effect.gameObject.SetActive(true);
            effect.SetDestroyDelay(effectTime);
            effect.transform.SetParent(hd.to.transform);
            // The effect is mirrored when the attacker stands to the right of the target; for
            // example from.x = 3 and to.x = 1 gives localScale.x = -1.
            bool targetRight = false;
            if (hd.from.transform.position.x > hd.to.transform.position.x)
            {
                targetRight = true;
            }
            Vector3 localScale = Vector3.one;
            if (targetRight)
            {
                localScale.x = -1;
            }
            effect.transform.localScale = localScale;
            // Because the effect is parented to the target, it takes middlePoint's local position
            // as its own.
            effect.transform.localPosition = hd.to.middlePoint.localPosition;
            effect.Active();
        }
    }

    protected void OnHit()
    {
        if (CharactorUtil.IsValid(target))
        {
            HurtData hurt = null;
            // Only bullets without a skill can crit; crit is read as a percent, so crit 25 means
            // roughly one roll in four takes the crit path.
            if (skill == null && UnityEngine.Random.Range(0, 100.0f) < owner.property.crit)
            {
                hurt = CharactorUtil.CreateCritHurtData(owner, target, bulletName);
            }
            else
            {
                hurt = new HurtData();
                hurt.msg = bulletName;
                hurt.from = owner;
                hurt.to = target;
                hurt.point = power;
                hurt.hurtType = hurtType;
                hurt.skill = skill;
                if (hurt.skill == null || forceNormalAttack)
                {
                    hurt.fromType = HurtFromType.NormalAttack;
                }
                else
                {
                    hurt.fromType = HurtFromType.ChaSkill;
                }
                // The result is reassigned because CalculateHurtData returns the HurtData used
                // from here on.
                hurt = CharactorUtil.CalculateHurtData(hurt);
            }
            DoHurtData(hurt);
            CharactorUtil.Hurt(hurt);

            // No buff is added on a miss, and each buff is a fresh copy of buffPre lasting
            // buffTime.
            if (!hurt.miss && buffPre != null)
            {
                BaseBuff buff = Instantiate(buffPre) as BaseBuff;
                buff.gameObject.SetActive(true);
                buff.timeLength = buffTime;
                hurt.to.buffManager.AddBuff(buff);
            }

            if (GlobalSoundManager.instance != null)
            {
                // sd stays null when the array for the target's armor is empty, and PlaySound is
                // still called with it.
                SoundData sd = null;
                if (target.armorType == ArmorType.ClothArmor)
                {
                    if (attackClotheArmors.Length > 0)
                    {
                        sd = attackClotheArmors[UnityEngine.Random.Range(0, attackClotheArmors.Length)];
                    }
                }
                else
                {
                    if (attackPlateArmors.Length > 0)
                    {
                        sd = attackPlateArmors[UnityEngine.Random.Range(0, attackPlateArmors.Length)];
                    }
                }
                GlobalSoundManager.instance.PlaySound(sd);
            }

        }
    }

    protected void RemoveSelf()
    {
        // The bullet lingers stayTime seconds, 0.1 by default, before DestroySelf runs.
        Invoke("DestroySelf", stayTime);
    }

    private void DestroySelf()
    {
        if (OnRemoveEventProxy != null)
        {
            OnRemoveEventProxy(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    protected Vector3 GetHitPoint(BaseCharactor target)
    {
        Vector3 toPos = Vector3.zero;

        if (hitPosition == PositionType.Top)
        {
            toPos = target.headPoint.transform.position;
        }
        else if (hitPosition == PositionType.Middle)
        {
            toPos = target.middlePoint.transform.position;
        }
        else
        {
            toPos = target.transform.position;
        }

        toPos = toPos + attackPointOffSet;
        return toPos;
    }
}
