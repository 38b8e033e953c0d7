/*
 * Area skill for an automatic character: it optionally plays an animation, then spawns a ring
 * effect, optionally shakes the camera, and collects enemy ids inside an ellipse centred on the
 * character. After delayTime each still-valid target takes the level's power as damage and
 * receives a buffPre copy carrying the level's buffProperty, negated when isDebuff is set.
 * levelDatas is indexed by level - 1.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EllipseBuffCDSkill : ACDChaSkill
{
    [Tooltip("椭圆X轴半径")]
    public float radiusX;

    [Tooltip("椭圆Y轴半径")]
    public float radiusY;
    

    [Tooltip("是否抖动相机")]
    public bool shakeCamera;

    [Tooltip("抖动强度")]
    public CameraShakeType cameraShakeType;

    [Tooltip("椭圆环特效预制")]
    public GameObject elipseRingEffectPre;

    [Tooltip("椭圆环特效位置偏移,默认单位方向向右")]
    public Vector2 ringOffset;

    [Tooltip("buff与'伤害'延迟时间")]
    public float delayTime;

    [Tooltip("是否为负buff,如果为true,则buffproperty的值会乘以-1")]
    public bool isDebuff;

    public BaseBuff buffPre;

    [Tooltip("是否播放技能动画")]
    public bool playSkillAni;

    [Tooltip("技能动画触发参数，当playSkillAni为true时，该值为空，则播放普通动画；不为空则播放其它动画，以该值为触发参数")]
    public string aniSkillTriggerParam;

    [Serializable]
    public class ElipseBuffSkillLevelData : BaseCDSkillLevelData
    {
        public int power;
        public float buffTime;
        public PropertyEntity buffProperty;
    }

    public ElipseBuffSkillLevelData[] levelDatas;

    private BaseCharactor temp;

    void Update()
    {
        if (CanActive() && !cha.playerControl && CharactorUtil.IsValid(cha.currentTarget) && CharactorUtil.InAttackArea(cha, cha.currentTarget))
        {
            Active();
        }
    }

    void Active()
    {
        // Three paths: no animation; the default skill animation when aniSkillTriggerParam is null
        // or empty; or PlayOtherSkill with that trigger. Both animated paths reach OnFinishStun
        // only through their callback.
        if (playSkillAni)
        {
            if (aniSkillTriggerParam == null || aniSkillTriggerParam == string.Empty)
            {
                if (PlaySkill(OnFinishStun))
                {
                    RecordDirectParam("Active");
                }
            }
            else
            {
                if (PlayOtherSkill(aniSkillTriggerParam, OnFinishStun))
                {
                    RecordDirectParam("Active");
                }
            }
        }
        else
        {
            // Without an animation the effect runs at once, and the last spell time is set here
            // directly because no PlaySkill call is made.
            OnFinishStun(true);
            RecordDirectParam("Active");
            SetLastSpellTime(Time.time);
        }
    }

    private void OnFinishStun(bool result)
    {
        if (result)
        {
            GameObject ring = Instantiate(elipseRingEffectPre) as GameObject;
            // The offset is mirrored when facing left: ringOffset (1, 0.5) on a left-facing
            // character at (10, 2) puts the ring at (9, 2.5). The ring has no parent, so this is
            // its world position.
            Vector3 rPos = ringOffset;
            if (cha.faceDirection == DirectionType.Left)
            {
                rPos.x = -rPos.x;
            }
            ring.transform.localPosition = rPos + cha.transform.position;

            AutoDestroy ad = ring.gameObject.AddComponent<AutoDestroy>();
            ad.time = 3;

            if (shakeCamera && MainCameraUtil.instance != null)
            {
                MainCameraUtil.instance.Shake(cameraShakeType);
            }

            if (GameVedioManager.instance.mode != GameVedioMode.rePlay)
            {
                List<string> targetList = new List<string>();
                for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
                {
                    temp = GameScriptManager.instance.allChasList[i];
                    if (CharactorUtil.IsValid(temp) && temp.camp != cha.camp)
                    {
                        // The ellipse is centred on the character, not on the offset ring.
                        float disX = temp.transform.position.x - cha.transform.position.x;
                        float disY = temp.transform.position.y - cha.transform.position.y;

                        // radiusX 4 and radiusY 2 with offsets (2, 1) give 0.25 + 0.25 = 0.5, so
                        // that enemy is inside.
                        if (disX * disX / (radiusX * radiusX) + disY * disY / (radiusY * radiusY) <= 1)
                        {
                            targetList.Add(temp.id);
                        }
                    }
                }

                DoSkill(targetList.ToArray());
            }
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
            // Targets that died or became invalid during the delay are skipped.
            if (!CharactorUtil.IsValid(target))
            {
                continue;
            }
            Hurt(target, levelDatas[level - 1].power);

            BaseBuff buff = Instantiate(buffPre) as BaseBuff;

            if (isDebuff)
            {
                // Negation uses PropertyEntity's multiplication by -1.
                buff.property = levelDatas[level - 1].buffProperty * -1;
            }
            else
            {
                buff.property = levelDatas[level - 1].buffProperty;
            }
            
            buff.timeLength = levelDatas[level - 1].buffTime;
            target.buffManager.AddBuff(buff);
        }
    }

    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return levelDatas;
    }
}
