/*
 * A charge skill for AI characters: after choosing an enemy it winds up in place for readyTime,
 * then charges toward a target position up to totalRamCout times, stunning and damaging each enemy
 * that comes within ramRect during a charge. Active locks the character's control, AI and other
 * skills and schedules BeginRam; BeginRam and DoBeginRam start a move whose completion calls
 * OnFinish, which either picks another target and reschedules BeginRam or ends through DoOverRam
 * and OverRam. While active, Update ramps up a speed bonus exposed through GetPropertyAddition and
 * a smoke emission rate. Hit detection, move completion handling and BeginRam are skipped in
 * replay mode.
 */
using System;
using System.Collections.Generic;
using Syrivel.plugins;
using UnityEngine;

public class RoCrazyRamSkill : ACDChaSkill
{
    [Serializable]
    public class CrazyRamSkillLevelData : BaseCDSkillLevelData
    {
        public int damage;
        public float stunTime;
    }


    [Tooltip("冲撞范围，在离身体的该范围内的对方单位都会受到冲撞")]
    public Vector2 ramRect;

    public BaseBuff stunBuffPre;


    [Tooltip("总共可冲撞次数")]
    public int totalRamCout = 3;

    [Tooltip("冲撞到目的地后保持时间")]
    public float ramStayTime = 0.2f;

    public float readyTime = 0.5f;

    public CrazyRamSkillLevelData[] levelDatas;

    private ParticleSystem _smoke;

    public float maxSmokeRate = 70;

    /// <summary>
    /// Upper bound for _property.moveSpeedPercent.
    /// </summary>
    public float maxSpeedPercent = 600;

    /// <summary>
    /// Growth of the speed bonus per second: at 300 with a cap of 600, it reaches the cap 2 seconds
    /// after starting from zero.
    /// </summary>
    public float accelerateSpeedPercent = 300;

    /// <summary>
    /// Minimum charge length; a shorter charge is extended along the same direction when the
    /// landing node is walkable.
    /// </summary>
    public float minDis = 2;

    /// <summary>
    /// Bonus handed out through GetPropertyAddition; the code calls cha.property.RefreshFiled after
    /// each change to it.
    /// </summary>
    private PropertyEntity _property = new PropertyEntity();

    private bool _isActive;
    private bool _isReadying;

    private Vector2 _targetPos;

    private List<string> _ramPosTargets = new List<string>();

    /// <summary>
    /// Ids of enemies already hit in the current charge; cleared at each BeginRam, so a target is
    /// hit at most once per charge.
    /// </summary>
    private List<string> _hasRamTargets = new List<string>();

    private int _ramCount;

    /// <summary>
    /// forbidControl value saved in Active and restored in OverRam.
    /// </summary>
    bool _orignalFCValue;

    private AudioSource _audio;

    void Awake()
    {
        _audio = GetComponent<AudioSource>();
        if (_audio == null)
        {
            _audio = gameObject.AddComponent<AudioSource>();
        }
    }

    void Update()
    {
        if (cha != null)
        {
            // A dead caster stops emitting smoke and skips everything else this frame.
            if (cha.dead)
            {
                _smoke.emissionRate = 0;
                return;
            }

            cha.property.RefreshFiled();
        }

        if (CanActive() && !_isActive)
        {
            if (cha.behaviour.status != NPCBehaviourStatus.Skill)
            {
                BaseCharactor target = GetCanRamTarget();
                if (target != null)
                {
                    if (cha.behaviour.status != NPCBehaviourStatus.Skill)
                    {
                        Active(target.transform.position);
                    }
                }
            }
        }

        if (_isActive)
        {
            if (_isReadying)
            {
                // 等待时如果progress controllable改为false则退出
                if (!cha.controllable)
                {
                    // Cancelling the pending BeginRam keeps the wind-up from starting a charge
                    // after OverRam has released the character.
                    CancelInvoke("BeginRam");
                    OverRam();
                    return;
                }
            }
            else
            {
                // 如果不是录像播放
                if (GameVedioManager.instance.mode != GameVedioMode.rePlay)
                {
                    // Hit detection runs only while charging, not during wind-up.
                    for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
                    {
                        temp = GameScriptManager.instance.allChasList[i];
                        if (CharactorUtil.IsValid(temp))
                        {
                            if (temp.camp != cha.camp)
                            {
                                float offX = Mathf.Abs(temp.transform.position.x - cha.transform.position.x);
                                float offY = Mathf.Abs(temp.transform.position.y - cha.transform.position.y);

                                if (offX <= ramRect.x && offY <= ramRect.y)
                                {
                                    if (!_hasRamTargets.Contains(temp.id))
                                    {
                                        Ram(temp);
                                        _hasRamTargets.Add(temp.id);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The bonus grows during wind-up and charges alike: at 300 per second, a 0.5 second
            // wind-up reaches 150 before the first charge. OnFinish resets it to 0 after every
            // move.
            _property.moveSpeedPercent += Time.deltaTime * accelerateSpeedPercent;
            _property.moveSpeedPercent = _property.moveSpeedPercent > maxSpeedPercent
                ? maxSpeedPercent
                : _property.moveSpeedPercent;

            cha.property.RefreshFiled();

            // Smoke grows at the same relative pace as speed: with maxSmokeRate 70,
            // accelerateSpeedPercent 300 and a cap of 600, it adds 35 per second and reaches 70
            // when the speed bonus reaches its cap.
            _smoke.emissionRate += Time.deltaTime * maxSmokeRate * accelerateSpeedPercent / maxSpeedPercent;
            _smoke.emissionRate = _smoke.emissionRate > maxSmokeRate ? maxSmokeRate : _smoke.emissionRate;

            if (_isReadying)
            {
                cha.behaviour.RunAni(true);
                // Animator speed follows the move speed: multiplier 1, 200 percent and body scale
                // 2 give speed 1.
                cha.bodyAnimator.speed = cha.property.moveAniSpeedMul * cha.property.moveSpeedPercent / 100 /
                                         cha.bodySizeScale;
            }
        }
    }

    private BaseCharactor temp;

    /// <summary>
    /// Returns the farthest valid enemy by squared distance, or, on a coin flip, a random valid
    /// enemy instead; null when no enemy is valid.
    /// </summary>
    private BaseCharactor GetCanRamTarget()
    {
        BaseCharactor bc = null;

        // Starting at 0 with a strict comparison means an enemy at exactly the caster's position
        // is never picked as farthest, though the random branch can still pick it.
        float maxDis = 0;
        List<BaseCharactor> tempList = new List<BaseCharactor>();

        for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
        {
            temp = GameScriptManager.instance.allChasList[i];
            if (CharactorUtil.IsValid(temp))
            {
                if (temp.camp != cha.camp )   
                {
                    tempList.Add(temp);
                    float dis = Vector2.SqrMagnitude(temp.transform.position - cha.transform.position);
                    if (dis > maxDis)
                    {
                        bc = temp;
                        maxDis = dis;
                    }
                }
            }
        }

        // The integer Range(0, 2) yields 0 or 1, so the random pick happens about half the time.
        if ((UnityEngine.Random.Range(0, 2) == 0) && tempList.Count > 0)
        {
            bc = tempList[UnityEngine.Random.Range(0, tempList.Count)];
        }

        return bc;
    }

    private void Active(Vector2 pos)
    {
        PlaySound(beginPlaySkillAniSound);
        RecordDirectParam("Active", pos);

        SetLastSpellTime(Time.time);

        _ramCount = 0;
        _targetPos = pos;

        _property.moveSpeedPercent = 0;
        _isActive = true;
        // _isReadying marks the wind-up; Update's controllable check and run animation apply only
        // while it is set.
        _isReadying = true;
        cha.behaviour.Idle();
        cha.behaviour.forbidSkillPlay = true;

        _orignalFCValue = cha.forbidControl;
        cha.forbidControl = true;

        cha.ai.enable = false;

        cha.behaviour.FaceTarget(pos);

        // BeginRam runs after readyTime unless Update cancels the wind-up first.
        Invoke("BeginRam", readyTime);

        _hasRamTargets.Clear();
    }

    /// <summary>
    /// Called when a charge move completes: resets the speed bonus, counts the charge, then either
    /// schedules the next charge ramStayTime later toward a newly picked target or ends the skill.
    /// With totalRamCout 3, the third completion ends it.
    /// </summary>
    private void OnFinish(BaseCharactor charactor)
    {
        StopSound();

        if (GameVedioManager.instance.mode != GameVedioMode.rePlay)
        {
            _property.moveSpeedPercent = 0;
            cha.property.RefreshFiled();

            ++_ramCount;
            if (_ramCount >= totalRamCout)
            {
                DoOverRam();
            }
            else
            {
                BaseCharactor target = GetCanRamTarget();
                if (target != null)
                {
                    _targetPos = target.transform.position;
                    Invoke("BeginRam", ramStayTime);
                }
                else
                {
                    DoOverRam();
                }
            }
        }
    }

    private void DoOverRam()
    {
        RecordDirectParam("DoOverRam");
        OverRam();
    }

    /// <summary>
    /// Reverses what Active and BeginRam set: re-enables AI and skills, clears invincibility and
    /// smoke, zeroes the speed bonus and restores the saved forbidControl value.
    /// </summary>
    private void OverRam()
    {
        _isActive = false;
        cha.ai.enable = true;
        _smoke.emissionRate = 0;
        cha.invincible = false;
        cha.behaviour.forbidSkillPlay = false;


        _ramPosTargets.Clear();
        _hasRamTargets.Clear();
        _ramCount = 0;
        _property.moveSpeedPercent = 0;
        cha.property.RefreshFiled();
        cha.forbidControl = _orignalFCValue;

        cha.behaviour.Idle();
    }

    private void BeginRam()
    {
        if (GameVedioManager.instance.mode != GameVedioMode.rePlay)
        {
            // Cleared for each charge, so enemies hit by an earlier charge can be hit again.
            _hasRamTargets.Clear();
            // The caster stays invincible from the first charge until OverRam, including the
            // pauses between charges.
            cha.invincible = true;
            Vector2 dir = _targetPos - (Vector2)transform.position;
            // Worked case: minDis 2 and a target 0.5 units away give a new target 2 units out
            // along the same direction, kept only if that map node exists and is walkable. A
            // zero-length direction normalizes to zero, leaving the target at the caster.
            if (dir.sqrMagnitude < minDis*minDis)
            {
                Vector2 newTarget = (Vector2) transform.position + dir.normalized*minDis;
                var target = MapGridFactory.instance.GetNode(newTarget);
                if (target!=null &&  target.walkable)
                {
                    _targetPos = newTarget;
                }
            }
            DoBeginRam(_targetPos);
        }
    }

    private void DoBeginRam(Vector2 targetPos)
    {
        // Clearing _isReadying switches Update from the wind-up checks to hit detection.
        _isReadying = false;
        RecordDirectParam("DoBeginRam", targetPos);
        PlaySound(successPlaySkillAniSound);

        cha.behaviour.ForceFaceTarget(targetPos);
        // OnFinish is called when this move completes.
        cha.behaviour.MoveWithEvent(targetPos, false, true, OnFinish);
    }

    private void Ram(BaseCharactor target)
    {
        DoRam(target.id);
    }

    private void DoRam(string targetId)
    {
        RecordDirectParam("DoRam", targetId);
        // The target is fetched by the same id that was passed to RecordDirectParam.
        BaseCharactor target = (BaseCharactor) GameScriptManager.instance.GetScript(targetId);

        BaseBuff buff = Instantiate<BaseBuff>(stunBuffPre);
        // Stun length and damage both come from the 1-based level entry.
        buff.timeLength = levelDatas[level - 1].stunTime;
        target.buffManager.AddBuff(buff);

        Hurt(target, levelDatas[level - 1].damage);
    }

    public override PropertyEntity GetPropertyAddition()
    {
        return _property;
    }

    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return levelDatas;
    }

    protected override void OnSetCha()
    {
        base.OnSetCha();

        // The smoke is the first ParticleSystem found under the character; Update, OverRam and
        // OnHeroDie all use it.
        _smoke = cha.GetComponentInChildren<ParticleSystem>();
        cha.AddOnDieEvent(OnHeroDie);
    }

    void OnHeroDie()
    {
        _smoke.emissionRate = 0;
    }
}
