/*
 * Two-stage skill. PlaySkill's animation leads to DoCallPig, which summons pigCount pigs one by
 * one near the character and then sets _ready; Update then starts the jump animation through
 * PlayOtherSkill. Each successful OnFinishJump places a stun ring, collects enemy ids inside an
 * ellipse around it, and after delayTime damages and slows them. Magic immunity lasts from the
 * jump start until jumpTotalCount jumps, a failed jump, or loss of control, which forces the skill
 * to end.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Syrivel.plugins;

public class BullJumpSkill : ACDChaSkill
{
    public string skillParam = "jump";
    public string stopAniParam = "stop";
    public bool shakeCamera = true;
    public int jumpTotalCount = 3;
    public float callInterval = 0.2f;

    public float stunRadiusX;
    public float stunRadiusY;
    public Vector2 sturnRingOffSet;

    public BaseCharactor pigPre;
    public NormalEffect birthEffectPre;
    public GameObject stunRingPre;
    public BaseBuff slowBuff;

    //伤害的延迟时间
    public float delayTime;

    public Vector2 birthSize;

    [Serializable]
    public class BullJumpSkillLevelData : BaseCDSkillLevelData
    {
        public float slowMoveSpeedPercent;
        public float slowAttackSpeedPercent;
        public float buffTime;
        public int damage;
        public int pigCount;
        public int pigLevel;
        public int pigLifeTime;
    }

    public BullJumpSkillLevelData[] levelDatas;

    /// <summary>
    /// _ready means the pigs are summoned and the jump is waiting to start; _isActive means jumping
    /// is under way; _jumpCount counts successful jumps so far.
    /// </summary>
    private bool _ready;
    private bool _isActive;
    private int _jumpCount;
    private BaseCharactor temp;

    void Update()
    {
        if (CanActive() && !cha.playerControl && CharactorUtil.IsValid(cha.currentTarget) && CharactorUtil.InAttackArea(cha, cha.currentTarget) && cha.controllable )
        {
            Active();
        }
        // Interrupt: once jumping, losing control before the last jump stops the animation and
        // exits the skill. After jumpTotalCount jumps _isActive is already false, so this no
        // longer fires.
        if (_isActive && _jumpCount < jumpTotalCount && !cha.controllable)
        {
            cha.bodyAnimator.SetTrigger(stopAniParam);

            //强制退出
            cha.behaviour.ForceExitSkill();
            _isActive = false;
            cha.magicImmunity = false;
        }

        // Retried every frame while _ready until PlayOtherSkill accepts the jump; only then are
        // the flags switched and the counter reset.
        if (_ready && PlayOtherSkill(skillParam, OnFinishJump))
        {
            cha.magicImmunity = true;
            _ready = false;
            _isActive = true;
            _jumpCount = 0;
        }
    }

    void Active()
    {
        if (PlaySkill(FinishCallPig))
        {
            RecordDirectParam("Active");
        }
    }

    void FinishCallPig(bool result)
    {
        // The pigs are spawned only if the summon animation finished successfully.
        if (result)
        {
            StartCoroutine("DoCallPig");
        }
    }

    IEnumerator DoCallPig()
    {
        yield return new WaitForEndOfFrame();
        // With pigCount 3 and callInterval 0.2, births start about 0, 0.2 and 0.4 s after the
        // first frame, and _ready is set after the last wait, near 0.6 s, plus any frames spent
        // retrying positions.
        for (int i = 0; i < levelDatas[level - 1].pigCount; i++)
        {
            Vector3 pos = Vector3.zero;
            // Random points in the birthSize rectangle are tried until one lands on a walkable
            // grid node; after a miss it waits a frame before trying again.
            while (true)
            {
                pos = new Vector3(UnityEngine.Random.Range(-birthSize.x, birthSize.x), UnityEngine.Random.Range(-birthSize.y, birthSize.y), 0) + cha.transform.position;
                GridNode node = MapGridFactory.instance.GetNode(pos);
                if (node != null && node.walkable)
                {
                    break;
                }

                yield return null;
            }

            DoCreate(pos);

            yield return new WaitForSeconds(callInterval);
        }

        _ready = true;
    }

    void DoCreate(Vector2 pos)
    {
        RecordDirectParam("DoCreate", pos);
        NormalEffect ne = Instantiate(birthEffectPre) as NormalEffect;
        ne.transform.position = pos;
        ne.SetOnFinishEvent(OnFinishBirth);
        // The position rides on the effect so OnFinishBirth, which only receives the effect, can
        // place the pig there.
        ne.properties.Add("pos", pos);
        ne.Active();
    }

    private void OnFinishBirth(NormalEffect be)
    {
        Vector2 pos = (Vector2)be.properties["pos"];
        BaseCharactor pig = Instantiate(pigPre) as BaseCharactor;
        pig.isCallUnit = true;
        pig.enableCharactor = true;
        pig.camp = cha.camp;
        pig.property.level = levelDatas[level - 1].pigLevel;
        Vector3 p = pos;
        p.z = p.y;
        pig.transform.position = p;
        AutoDestroy ad = pig.gameObject.AddComponent<AutoDestroy>();
        // The pig lives pigLifeTime seconds and fades out with the birth effect prefab.
        ad.time = levelDatas[level - 1].pigLifeTime;
        ad.fadeoutEffectPre = birthEffectPre;

        if (cha.camp != CampType.Alliance && FBattleManager.instance != null)
        {
            FBattleManager.instance.waveManager.currentMapWave.allChas.Add(pig);
        }
    }

    private void OnFinishJump(bool result)
    {
        if (result)
        {
            _jumpCount++;
            // With jumpTotalCount 3, jumps one and two keep immunity, and the third ends the
            // active state.
            if (_jumpCount == jumpTotalCount)
            {
                _isActive = false;
                cha.magicImmunity = false;
            }

            if (shakeCamera)
            {
                MainCameraUtil.instance.Shake(CameraShakeType.Small);
            }

            GameObject ring = Instantiate(stunRingPre) as GameObject;
            ring.transform.SetParent(cha.transform);

            // The offset is mirrored for a left-facing character: (1.5, 0) becomes (-1.5, 0)
            // relative to the character.
            Vector3 rPos = sturnRingOffSet;
            if (cha.faceDirection == DirectionType.Left)
            {
                rPos.x = -rPos.x;
            }
            ring.transform.localPosition = rPos;
            ring.transform.localScale = Vector3.one;

            AutoDestroy ad = ring.gameObject.AddComponent<AutoDestroy>();
            ad.time = 3;

            if (GameVedioManager.instance.mode != GameVedioMode.rePlay)
            {
                List<string> targetList = new List<string>();
                for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
                {
                    temp = GameScriptManager.instance.allChasList[i];
                    if (temp.camp != cha.camp && CharactorUtil.IsValid(temp))
                    {
                        float disX = temp.transform.position.x - ring.transform.position.x;
                        float disY = temp.transform.position.y - ring.transform.position.y;

                        // Ellipse around the ring's world position: stunRadiusX 3 and stunRadiusY
                        // 1.5 with offsets (1.5, 0.75) give 0.25 + 0.25 = 0.5, so that enemy is
                        // caught.
                        if (disX * disX / (stunRadiusX * stunRadiusX) + disY * disY / (stunRadiusY * stunRadiusY) <= 1)
                        {
                            targetList.Add(temp.id);
                        }
                    }
                }

                // Targets are passed as ids, and DoTarget looks them up again after the delay.
                DoSkill(targetList.ToArray());
            }
        }
        else
        {
            _isActive = false;
            cha.magicImmunity = false;
        }
    }

    private void DoSkill(string[] targetIds)
    {
        RecordArrayParam("DoSkill", targetIds);
        StartCoroutine(DoTarget(targetIds));
    }

    private IEnumerator DoTarget(string[] targetIds)
    {
        yield return new WaitForSeconds(delayTime);
        for (int i = 0; i < targetIds.Length; i++)
        {
            BaseCharactor target = GameScriptManager.instance.GetScript(targetIds[i]) as BaseCharactor;
            EnterSkillHurt(target);
        }
    }

    protected override void SureHit(BaseCharactor target)
    {
        Hurt(target, levelDatas[level - 1].damage);
        
        AddBuff(target);
    }

    void AddBuff(BaseCharactor target)
    {
        BaseBuff buff = Instantiate(slowBuff) as BaseBuff;
        buff.timeLength = levelDatas[level - 1].buffTime;
        // Configured percentages are stored positive and negated here: a slowMoveSpeedPercent of
        // 30 becomes -30 on the buff.
        buff.property.moveSpeedPercent = -1 * levelDatas[level - 1].slowMoveSpeedPercent;
        buff.property.attackSpeedPercent = -1 * levelDatas[level - 1].slowAttackSpeedPercent;
        target.buffManager.AddBuff(buff);
    }

    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return levelDatas;
    }
}
