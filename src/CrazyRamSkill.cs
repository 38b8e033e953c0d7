/*
 * Charges the caster at the farthest enemy, damaging and stunning each enemy it passes once.
 * Active takes the target point, locks AI and player control, and schedules BeginRam after
 * readyTime. BeginRam makes the caster invincible and moves it, with OnFinish as the arrival
 * callback that undoes all of this. While active, each Update ramps the move-speed bonus in
 * _property and the smoke emission together. Outside the wind-up, Update also checks a box around
 * the caster for enemies not yet in _hasRamTargets. A stun or death during the wind-up cancels the
 * pending BeginRam instead.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 疯狂的冲撞技能，该技能冲向指定的位置，接触碰到的单位都会受到伤害，并出现眩晕,在途中需要由玩家控制身体（5秒意味后自动停止，或有障碍物的情况下都会自动停止）,
/// </summary>
public class CrazyRamSkill : ACDChaSkill
{

    [Tooltip("冲撞范围，在离身体的该范围内的对方单位都会受到冲撞")]
    public Vector2 ramRect; 
    public float minDis = 2f;//与对方的最小距离
    public float readyTime = 0.5f;//准备时间
    public float maxSmokeRate = 70f;//最大的烟雾率
    public float maxSpeedPercent = 600f;//最大的速度提升
    public float accelerateSpeedPercent = 300f; 
    public BaseBuff stunBuffPre;
    public CrazyRamSkillLevelData[] levelDatas;

    private ParticleSystem _smoke;
    private bool _isActive;//是否正在进行技能
    private bool _isReadying;//是否正在准备
    /// <summary>
    /// Bonus properties returned by GetPropertyAddition. Only moveSpeedPercent is changed here, and
    /// cha.property.RefreshFiled is called after each change.
    /// </summary>
    private PropertyEntity _property = new PropertyEntity();
    /// <summary>
    /// Ids already rammed in the current charge. The list is cleared in Active, so each enemy is
    /// hit at most once per charge.
    /// </summary>
    private List<string> _hasRamTargets = new List<string>();//已经冲撞过了的目标
    private Vector2 _targetPos;//目标点
    /// <summary>
    /// 在冲撞时，如果角色是处于无法操作的状态，则该值会被暂时设置为true,在冲撞结束后还原
    /// </summary>
    private bool _orignalFCValue;

    AudioSource _audio;
    BaseCharactor temp;
    void Awake()
    {
        _audio = this.GetComponent<AudioSource>();
        if (_audio == null)
            _audio = this.gameObject.AddComponent<AudioSource>();
    }
    void Update()
    {
        if (this.cha != null)
        {
            this.cha.property.RefreshFiled();
            if (this.cha.dead)
            {
                // Smoke is shut off whenever the owner is dead, even outside a charge.
                _smoke.emissionRate = 0f;
            }
        }
        if (this.CanActive())
        {
            BaseCharactor target = null;
            // Tracks the largest squared distance, so the farthest enemy at least minDis away
            // wins. With minDis 2, an enemy at distance 1.5 (squared 2.25 < 4) is ignored.
            float maxDis = 0f;
            for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
            {
                temp = GameScriptManager.instance.allChasList[i];
                if (temp.IsValid() && temp.camp != this.cha.camp)
                {
                    float dis = Vector2.SqrMagnitude(temp.transform.position - this.cha.transform.position);
                    if (dis >= this.minDis * this.minDis && dis > maxDis)
                    {
                        target = temp;
                        maxDis = dis;
                    }
                }
            }
            if (target != null)
            {
                this.Active(target.transform.position);
            }
        }
        if (this._isActive)
        {
            if (this._isReadying)
            {
                // If the unit is stunned or dies while winding up, the pending BeginRam is
                // cancelled and AI, speed and forbidControl are restored.
                if (!this.cha.controllable || cha.dead)
                {
                    this.CancelInvoke("BeginRam");
                    this.cha.ai.enable = true;
                    this.cha.forbidControl = this._orignalFCValue;
                    this._isActive = false;
                    _smoke.emissionRate = 0f;
                    this._property.moveSpeedPercent = 0f;
                    cha.property.RefreshFiled();
                    return;
                }
            }
            else
            {
                for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
                {
                    temp = GameScriptManager.instance.allChasList[i];
                    if (temp.IsValid() && temp.camp != this.cha.camp)
                    {
                        float disX = Mathf.Abs(temp.transform.position.x - cha.transform.position.x);
                        float disY = Mathf.Abs(temp.transform.position.y - cha.transform.position.y);
                        // ramRect holds half-extents. With (1, 0.5), an enemy is hit when it is
                        // within 1 horizontally and 0.5 vertically of the caster.
                        if (disX <= this.ramRect.x && disY <= this.ramRect.y && !this._hasRamTargets.Contains(temp.id))
                        {
                            this.Ram(temp);
                            this._hasRamTargets.Add(temp.id);
                        }
                    }
                }
            }
            // With accelerateSpeedPercent 300 and maxSpeedPercent 600, the bonus reaches its cap
            // after 2 seconds. It also grows during the wind-up.
            this._property.moveSpeedPercent += Time.deltaTime * accelerateSpeedPercent;
            this._property.moveSpeedPercent = this._property.moveSpeedPercent > this.maxSpeedPercent ? this.maxSpeedPercent : this._property.moveSpeedPercent;
            this.cha.property.RefreshFiled();
            // Smoke grows by maxSmokeRate * accelerate / max per second, which is 70 * 300 / 600 =
            // 35 with the defaults. It therefore reaches 70 after the same 2 seconds as the speed
            // bonus.
            _smoke.emissionRate += Time.deltaTime * maxSmokeRate * accelerateSpeedPercent / maxSpeedPercent;
            _smoke.emissionRate = _smoke.emissionRate > maxSmokeRate ? maxSmokeRate : _smoke.emissionRate;
            if (_isReadying)
            {
                // During the wind-up the caster stands still but plays its run animation, sped up
                // in step with the rising speed bonus.
                this.cha.behaviour.RunAni(true);
                this.cha.bodyAnimator.speed = this.cha.property.moveAniSpeedMul * this.cha.property.moveSpeedPercent / 100 / this.cha.bodySizeScale;
            }
        }
    }
    private void Active(Vector2 pos)
    {
        PlaySound(beginPlaySkillAniSound);
        this._targetPos = pos;
        this._property.moveSpeedPercent = 0f;
        this._isActive = true;
        this._isReadying = true;
        // The original forbidControl is saved before it is forced on, so OnFinish or a cancelled
        // wind-up can restore it.
        this._orignalFCValue = this.cha.forbidControl;
        this.cha.forbidControl = true;
        this.SetLastSpellTime(Time.time);
        this.cha.behaviour.Idle();
        this.cha.ai.enable = false;
        this.cha.behaviour.FaceTarget(pos);
        this.Invoke("BeginRam", readyTime);
        // Clearing after scheduling is enough, because rams are only checked once BeginRam has
        // cleared _isReadying.
        this._hasRamTargets.Clear();
    }
    private void OnFinish(BaseCharactor charactor)
    {
        this._property.moveSpeedPercent = 0f;
        this.cha.property.RefreshFiled();
        this._isActive = false;
        this.cha.ai.enable = true;
        this._smoke.emissionRate = 0f;
        this.cha.invincible = false;
        this.cha.forbidControl = this._orignalFCValue;
        StopSound();
    }
    private void BeginRam()
    {
        PlaySound(successPlaySkillAniSound);
        this._isReadying = false;
        this.cha.invincible = true;
        // MoveWithEvent calls OnFinish when the move ends. In this class OnFinish is the only
        // place that clears invincible again.
        this.cha.behaviour.MoveWithEvent(this._targetPos, false, true, this.OnFinish);
    }
    //处理冲撞
    private void Ram(BaseCharactor target)
    {
        this.EnterSkillHurt(target);
    }

    /// <summary>
    /// Each hit deals the level's damage and gives the target a new stun buff instance lasting
    /// stunTime.
    /// </summary>
    protected override void SureHit(BaseCharactor target)
    {
        this.Hurt(target, this.levelDatas[this.level - 1].damage);
        BaseBuff stunBuff = Instantiate(this.stunBuffPre);
        stunBuff.timeLength = this.levelDatas[this.level - 1].stunTime;
        target.buffManager.AddBuff(stunBuff);
    }

    public override PropertyEntity GetPropertyAddition()
    {
        return this._property;
    }

    [System.Serializable]
    public class CrazyRamSkillLevelData : BaseCDSkillLevelData
    {
        public int damage;
        public float stunTime;
    }
    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return this.levelDatas;
    }

    protected override void OnSetCha()
    {
        base.OnSetCha();
        // Update and OnFinish use the _smoke found here, so the character needs a ParticleSystem
        // among its children.
        this._smoke = this.cha.GetComponentInChildren<ParticleSystem>();
    }
}
