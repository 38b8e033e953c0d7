/*
 * Throws an axe at a random enemy outside a minimum elliptical range, stunning on hit. Update
 * triggers Active only for AI-driven casters with a valid current target. Active gathers the
 * eligible enemies. DoActive stores the chosen target and its position, then plays a named
 * animation, the default skill animation, or nothing. OnFinishSkill spawns the FlyAxe, passes
 * power and stun time from the level data, and rebases the stun ring offset onto the point the axe
 * aims at. The axe either follows a target transform or flies to a fixed point.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 飞斧技能
/// </summary>
[RequireComponent(typeof(BlockEffectBehavior))]
public class FlyAxeSkill : ACDChaSkill {

    [Tooltip("最小半径，小于该半径则不会触发技能")]
    public Vector2 minRadius = new Vector2(0.8f, 0.5f);
    [Tooltip("是否跟随目标")]
    public bool followTarget;

    [Tooltip("目标点的位置")]
    public PositionType toPosType = PositionType.Top;//头飞斧目标
    [Tooltip("跟随目标位置偏移量")]
    public Vector3 toPosOffset;//跟随目标位置偏移量

    [Tooltip("眩晕环位置类型")]
    public PositionType stunRingPosType;//眩晕环的位置
    [Tooltip("环位置位置偏移量")]
    public Vector3 stunRingPosOffset;//环位置偏移量

    public bool playSkillAni;//是否需要播放技能动画
    public string aniParam;//技能动作名称
    public Vector3 localAttackPoint;//本地成员代表的创建位置，默认面向朝右
    public FlyAxe flyAxePre;
    public StunSkillLevelDataEntity[] levelDatas;

    private BaseCharactor _target;
    private Vector3 _targetPos;
    // Update is called once per frame
    void Update()
    {
        if (this.CanActive() && !cha.playerControl && cha.currentTarget.IsValid())
        {
            this.Active();
        }
    }

    /// <summary>
    /// Reused buffer of eligible enemies, cleared at the start of each Active.
    /// </summary>
    List<BaseCharactor> allEnimies = new List<BaseCharactor>();
    BaseCharactor temp;
    private void Active()
    {
        allEnimies.Clear();
        for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
        {
            temp = GameScriptManager.instance.allChasList[i];
            if (temp.IsValid() && temp.camp != this.cha.camp && !InRaius(temp.transform.position))
            {
                this.allEnimies.Add(temp);
            }
        }
        if (this.allEnimies.Count > 0)
        {
            BaseCharactor target = this.allEnimies[UnityEngine.Random.Range(0, this.allEnimies.Count)];
            this.DoActive(target.id);
        }
    }

    /// <summary>
    /// Ellipse test with semi-axes minRadius, centred on this object. With (0.8, 0.5), an enemy 0.4
    /// right and 0.3 up gives 0.25 + 0.36 = 0.61, so it is inside and skipped. An enemy 0.8 right
    /// and 0.3 up gives 1.36 and can be picked.
    /// </summary>
    private bool InRaius(Vector2 pos)
    {
        if (Mathf.Abs(minRadius.x) < 0.0001f || Mathf.Abs(minRadius.y) < 0.0001f)
            return true;
        float dX = pos.x - this.transform.position.x;
        float dY = pos.y - this.transform.position.y;
        return dX * dX / (minRadius.x * minRadius.x) + dY * dY / (minRadius.y * minRadius.y) <= 1;
    }

    private void DoActive(string targetId)
    {
        this._target = (BaseCharactor)GameScriptManager.instance.GetScript(targetId);
        // The position is kept so the throw still has an aim point if the target object is gone by
        // the time OnFinishSkill runs.
        this._targetPos = this._target.transform.position;
        if (this.playSkillAni)
        {
            // A blank or whitespace-only aniParam falls back to the default skill animation.
            if(this.aniParam != null && this.aniParam.Trim() != string.Empty)
            {
                if (this.PlayOtherSkill(this.aniParam, this.OnFinishSkill))
                {
                    this.cha.behaviour.SetSkillFaceTarget(this._target.transform.position);
                    RecordDirectParam("DoActive", targetId);
                }
            }
            else
            {
                if (this.PlaySkill(this.OnFinishSkill))
                {
                    this.cha.behaviour.SetSkillFaceTarget(this._target.transform.position);
                    RecordDirectParam("DoActive", targetId);
                }
            }
            
        }
        else
        {
            // Without an animation, the axe is thrown immediately and the spell time is recorded
            // directly.
            RecordDirectParam("DoActive", targetId);
            this.OnFinishSkill(true);
            this.SetLastSpellTime(Time.time);
        }
    }


    private void OnFinishSkill(bool result)
    {
        if (result)
        {
            
            FlyAxe flyAxe = Instantiate(this.flyAxePre);
            flyAxe.skill = this;
            flyAxe.camp = cha.camp;
            flyAxe.power = levelDatas[this.level - 1].power;
            flyAxe.stunTime = levelDatas[this.level - 1].stunTime;
            // localAttackPoint assumes the caster faces right. Facing left mirrors x, so the axe
            // leaves from the same side of the body.
            Vector3 attackPoint = this.localAttackPoint;
            if (this.cha.faceDirection == DirectionType.Left)
            {
                attackPoint.x *= -1;
            }
            flyAxe.transform.position = attackPoint + this.cha.transform.position;
            // Unity's null check fails for a destroyed target. In that case the axe flies to the
            // position stored in DoActive, and no offsets are set.
            if (this._target != null)
            {
                flyAxe.toPosOffset = toPosOffset;
                // The ring offset is rebased as ringPosOffset plus (ring anchor − aim anchor).
                // Example: aiming at the head with the ring at the feet, head 1.5 above the feet,
                // stunRingPosOffset (0, 0.2, 0) and toPosOffset (0, 0.1, 0) give (0, 0.1, 0) − (0,
                // 1.5, 0) = (0, −1.4, 0).
                Vector3 ringPosOffset = this.stunRingPosOffset - this.toPosOffset;
                if (this.toPosType == PositionType.Bottom)
                {
                    if (this.stunRingPosType == PositionType.Bottom)
                    {
                        flyAxe.stunRingPosOffset = ringPosOffset;
                    }
                    else if (this.stunRingPosType == PositionType.Middle)
                    {
                        flyAxe.stunRingPosOffset = ringPosOffset + this._target.middlePoint.position - this._target.transform.position;
                    }
                    else
                    {
                        flyAxe.stunRingPosOffset = ringPosOffset + this._target.headPoint.position - this._target.transform.position;
                    }
                }
                else if (this.toPosType == PositionType.Middle)
                {
                    if (this.stunRingPosType == PositionType.Bottom)
                    {
                        flyAxe.stunRingPosOffset = ringPosOffset - (this._target.middlePoint.position - this._target.transform.position);
                    }
                    else if (this.stunRingPosType == PositionType.Middle)
                    {
                        flyAxe.stunRingPosOffset = ringPosOffset;
                    }
                    else
                    {
                        flyAxe.stunRingPosOffset = ringPosOffset + this._target.headPoint.position - this._target.middlePoint.position;
                    }
                }
                else
                {
                    if (this.stunRingPosType == PositionType.Bottom)
                    {
                        flyAxe.stunRingPosOffset = ringPosOffset - (this._target.headPoint.position - this._target.transform.position);
                    }
                    else if (this.stunRingPosType == PositionType.Middle)
                    {
                        flyAxe.stunRingPosOffset = ringPosOffset - (this._target.headPoint.position - this._target.middlePoint.position);
                    }
                    else
                    {
                        flyAxe.stunRingPosOffset = ringPosOffset;
                    }
                }
                // Following passes the anchor transform, so the axe tracks a moving target;
                // otherwise it gets a position snapshot taken now.
                if (this.followTarget)
                {
                    if (this.toPosType == PositionType.Bottom)
                    {
                        flyAxe.Active(this._target.transform);
                    }
                    else if (this.toPosType == PositionType.Middle)
                    {
                        flyAxe.Active(this._target.middlePoint);
                    }
                    else
                    {
                        flyAxe.Active(this._target.headPoint);
                    }
                }
                else
                {
                    if (this.toPosType == PositionType.Bottom)
                    {
                        flyAxe.Active(this._target.transform.position);
                    }
                    else if (this.toPosType == PositionType.Middle)
                    {
                        flyAxe.Active(this._target.middlePoint.position);
                    }
                    else
                    {
                        flyAxe.Active(this._target.headPoint.position);
                    }
                }
            }
            else
            {
                flyAxe.Active(this._targetPos);
            }
        }
    }
    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return this.levelDatas;
    }
}
