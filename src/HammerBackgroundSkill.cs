/*
 * Drives a five-hit hammer combo for AI-controlled characters. Active plays the "skill" animation
 * with a callback that receives a parameter. Each strike reported back spawns a ring at the left
 * or right hand offset, mirrored when facing left, and outside replay mode collects enemies inside
 * an ellipse around that ring. After delayTime each collected target goes through EnterSkillHurt.
 * Update cuts the combo short with the stop trigger and forces the behaviour out of the skill if
 * the character loses control before the fifth strike.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HammerBackgroundSkill : ACDChaSkill
{
    [System.Serializable]
    public class HammerBackgroundSkillLevelData : BaseCDSkillLevelData
    {
        public float slowMoveSpeedPercent;
        public float slowAttackSpeedPercent;
        public float buffTime;
        public int damage;
    }

    public float radiusX;
    public float radiusY;

    public Vector2 leftHandOffSet;
    public Vector2 rightHandOffSet;

    public string stopAniParam = "stop";

    public bool shakeCamera = true;

    public GameObject stunRingPre;

    public BaseBuff slowBuff;

    public float delayTime;

    private bool _isActive;

    /// <summary>
    /// Strikes landed in the current combo; reset to 0 on activation, and the combo ends at 5.
    /// </summary>
    private int _hammerCount;

    public HammerBackgroundSkillLevelData[] levelDatas;

    private void Update()
    {
        if (CanActive() && (!cha.playerControl) && CharactorUtil.IsValid(cha.currentTarget) && CharactorUtil.InAttackArea(cha, cha.currentTarget) && cha.controllable)
        {
            Active();
        }

        // Once the fifth strike has landed, _isActive is already false, so losing control then
        // does not cut the animation.
        if (_isActive && _hammerCount < 5 && !cha.controllable)
        {
            //强制终止
            cha.bodyAnimator.SetTrigger(stopAniParam);
            cha.behaviour.ForceExitSkill();
            _isActive = false;
        }
    }

    private void Active()
    {
        if (PlayOtherSkillWithParam("skill", OnFinishStun))
        {
            RecordDirectParam("Active");

            _isActive = true;
            _hammerCount = 0;
        }
    }

    private void OnFinishStun(bool result, string aniParam)
    {
        if (result)
        {
            // Each successful callback counts as one strike; a failed one only clears _isActive.
            _hammerCount++;

            if (_hammerCount == 5)
            {
                _isActive = false;
            }

            if (shakeCamera)
            {
                MainCameraUtil.instance.Shake(CameraShakeType.Small);
            }

            GameObject ringInstance = Instantiate(stunRingPre) as GameObject;
            ringInstance.transform.SetParent(cha.transform);
            Vector3 offset = Vector3.zero;
            // Any aniParam other than "left" uses the right hand offset.
            if (aniParam == "left")
            {

                offset = leftHandOffSet;
            }
            else
            {
                offset = rightHandOffSet;
            }
            if (cha.faceDirection == DirectionType.Left)
            {
                // Offsets are set up for facing right; negating x mirrors them.
                offset.x *= -1;
            }
            ringInstance.transform.localPosition = offset;
            ringInstance.transform.localScale = Vector3.one;
            AutoDestroy ad = ringInstance.gameObject.AddComponent<AutoDestroy>();
            ad.time = 3f;

            if (GameVedioManager.instance.mode != GameVedioMode.rePlay)
            {
                List<string> targetIds = new List<string>();
                for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
                {
                    temp = GameScriptManager.instance.allChasList[i];
                    if (temp.camp != cha.camp && CharactorUtil.IsValid(temp))
                    {
                        // Measured from the ring's world position, so each strike hits around the
                        // hand that struck.
                        float offsetX = temp.transform.position.x - ringInstance.transform.position.x;
                        float offsetY = temp.transform.position.y - ringInstance.transform.position.y;

                        // Example with radiusX 2 and radiusY 1: an enemy 1 across and 0.5 up
                        // scores 0.25 + 0.25 = 0.5 and is collected.
                        if (offsetX * offsetX / (radiusX * radiusX) + offsetY * offsetY / (radiusY * radiusY) <= 1)
                        {
                            targetIds.Add(temp.id);
                        }
                    }
                }

                DoSkill(targetIds.ToArray());
            }
        }
        else
        {
            _isActive = false;
        }
    }

    private BaseCharactor temp;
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
            BaseCharactor target = (BaseCharactor)GameScriptManager.instance.GetScript(targetIds[i]);
            // This class defines its damage and slow in its SureHit override.
            EnterSkillHurt(target);
        }
    }

    protected override void SureHit(BaseCharactor target)
    {
        Hurt(target, levelDatas[level - 1].damage);
        AddBuff(target);
    }

    private void AddBuff(BaseCharactor target)
    {
        BaseBuff buff = Instantiate(slowBuff);
        buff.timeLength = levelDatas[level - 1].buffTime;
        // Level percentages are stored as positive numbers and negated here, so the buff lowers
        // move and attack speed.
        buff.property.moveSpeedPercent = -levelDatas[level - 1].slowMoveSpeedPercent;
        buff.property.attackSpeedPercent = -levelDatas[level - 1].slowAttackSpeedPercent;

        target.buffManager.AddBuff(buff);
    }

    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return levelDatas;
    }
}
