/*
 * Lingering area damage: Active waits activeDelayTime, then for lifeTime seconds Update hurts
 * every valid character outside camp that lies inside an ellipse around the object's position plus
 * offSet, once per hurtInterval, and finally destroys the object. The creator sets skill and camp;
 * skill supplies the attacker for each hit when it is not null.
 */
using UnityEngine;

public class EllipseContinueSkillEffect : MonoBehaviour
{
    [Tooltip("伤害时间间隔")]
    public float hurtInterval = 0.2f;

    [Tooltip("椭圆X轴半径")]
    public float radiusX;

    [Tooltip("椭圆Y轴半径")]
    public float radiusY;
    
    [Tooltip("存在时间")]
    public float lifeTime;
    
    [Tooltip("每一次伤害量")]
    public int damage;
    
    [Tooltip("伤害类型")]
    public HurtType hurtType;

    [Tooltip("中心点偏移量")]
    public Vector2 offSet;

    public Material hurtMaterial;
    public float switchMaterialTime = 0.1f;

    public float activeDelayTime = 1;

    public ABaseSkill skill
    {
        get;
        set;
    }
    public CampType camp
    {
        get;
        set;
    }

    protected float _startTime;
    protected float _lastHurtTime;
    protected bool _isActive;

    public virtual void Active()
    {
        this.Invoke("DoActive", activeDelayTime);
    }

    private void DoActive()
    {
        _isActive = true;
        _startTime = Time.time;
    }

    public virtual void Stop()
    {
        _isActive = false;
        Destroy(this.gameObject);
    }

    protected virtual void Update()
    {
        if (_isActive)
        {
            if (_startTime + lifeTime > Time.time)
            {
                // _lastHurtTime starts at 0, so the first check runs on the first active frame.
                // The comparison is strict, so with hurtInterval 0.2 and lifeTime 1 there are at
                // most five checks.
                if (_lastHurtTime + hurtInterval < Time.time)
                {
                    CheckHurt();
                }
            }
            else
            {
                Stop();
            }
        }
    }

    private BaseCharactor temp;
    protected void CheckHurt()
    {
        _lastHurtTime = Time.time;
        for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
        {
            temp = GameScriptManager.instance.allChasList[i];
            if (CharactorUtil.IsValid(temp) && temp.camp!= camp)
            {
                if (GlobalUtil.IsInEllipse((Vector2)temp.transform.position, (Vector2)transform.position + offSet, radiusX, radiusY))
                {
                    DoHurt(temp);
                }
            }
        }
    }

    protected virtual void DoHurt(BaseCharactor target)
    {
        HurtData hurtData = new HurtData();
        hurtData.skill = skill;
        if (skill != null)
        {
            hurtData.from = skill.cha;
        }
        hurtData.hurtType = hurtType;
        hurtData.to = target;
        hurtData.point = damage;
        // damage is only the input to CalculateHurtData, which produces the data actually applied.
        hurtData = CharactorUtil.CalculateHurtData(hurtData);
        CharactorUtil.Hurt(hurtData);

        if (hurtMaterial != null)
        {
            EFXManager.instance.SwithMaterial(target, hurtMaterial, switchMaterialTime);
        }
    }
}
