/*
 * Sends a DragonFireEffect across the screen and burns enemies inside its rectangle while it
 * travels. After the skill animation succeeds, OnFinishSkill creates the effect and subscribes
 * OnFinishFire to its arrival. It can also shake the camera for the flight time minus one second.
 * While _isActive, Update damages every enemy inside the effect's rect at most once per
 * damageInterval and tints each hit through EFXManager.
 */
using UnityEngine;

public class DragonFireSkill : ACDChaSkill
{
    public DragonFireEffect effectPre;
    public Material fireMaterial;//火焰着色 当陷入火中时，角色材质将变为该材质
    public float damageInterval = 0.4f;//伤害间隔
    public float switchMaterialTime = 0.1f;//切换材质时间,如果为零，则一直保持该贴图
    public bool shakeCamera;
    public IntValueCDLevelData[] levelDatas;
    private DragonFireEffect _fireEffect;
    private bool _isActive;
    private float _lastDamageTime;
    void Update()
    {
        if (this.CanActive() && this.cha.currentTarget.IsValid())
        {
            this.Active();
        }
        // _isActive ends either through OnFinishFire or, if the effect object is gone, through the
        // Unity null check below.
        if (this._isActive)
        {
            if (this._fireEffect != null)
            {
                // Ticks are time-based: with damageInterval 0.4, an enemy that stays in the fire
                // for 2 seconds is hurt about five times.
                if (this._lastDamageTime + this.damageInterval < Time.time)
                {
                    this._lastDamageTime = Time.time;
                    this.CheckDamage();
                }
            }
            else
            {
                this._isActive = false;
            }
        }
    }

    private void CheckDamage()
    {
        for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
        {
            temp = GameScriptManager.instance.allChasList[i];
            if (temp.IsValid() && temp.camp != this.cha.camp && this._fireEffect.InRectSize(temp.transform.position))
            {
                this.DamgaeTarget(temp);
            }
        }
    }

    BaseCharactor temp;
    private void DamgaeTarget(BaseCharactor target)
    {
        this.Hurt(target, this.levelDatas[this.level - 1].value);
        if (this.fireMaterial != null)
        {
            EFXManager.instance.SwithMaterial(target, this.fireMaterial, this.switchMaterialTime);
        }
    }

    private void Active()
    {
        if (this.PlaySkill(this.OnFinishSkill))
        {
            RecordDirectParam("Active");
        }
    }

    private void OnFinishSkill(bool result)
    {
        if (result)
        {
            this._fireEffect = Instantiate(this.effectPre);
            this._fireEffect.OnArriveEvent += this.OnFinishFire;
            this._fireEffect.Move();
            if (this.shakeCamera)
            {
                MainCameraUtil.instance.Shake(CameraShakeType.Small, this._fireEffect.moveTime - 1f, 2f);
            }
            this._isActive = true;
        }
    }

    private void OnFinishFire()
    {
        this._isActive = false;
    }

    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return this.levelDatas;
    }
}
