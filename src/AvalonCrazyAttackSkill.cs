/*
 * Runs a timed frenzy buff. When the cooldown allows and the character has a valid target, it
 * plays the skill animation. On success it puts the animator extension into its crazy state, flags
 * the skill active and refreshes the character's properties, so GetPropertyAddition adds the
 * level's attack power. While the frenzy lasts, each normal attack also strikes other enemies in a
 * box ahead of the character for a share of its attack. Update ends the frenzy once the level's
 * time has passed since lastSpellTime, calming the animator and refreshing properties again so the
 * bonus drops out.
 */
using UnityEngine;
using System.Collections.Generic;

public class AvalonCrazyAttackSkill : ACDChaSkill
{
    [System.Serializable]
    public class AvalonCrazyAttackSkillLevelData : BaseCDSkillLevelData
    {
        [Tooltip("增加的攻击力")]
        public int attackPower;
        [Tooltip("持续的时间")]
        public float time;
        [Tooltip("分裂攻击继承攻击力的百分比")]
        public float splitAttackPercent;
    }

    /// <summary>
    /// Indexed by level - 1, so level must be at least 1 wherever an entry is read; Update reads it
    /// only while _isActive, which only OnFinishSkillAni sets.
    /// </summary>
    public AvalonCrazyAttackSkillLevelData[] levelDatas;

    private AvalonAniExtention _aExtention;

    private bool _isActive;

    [Tooltip("分裂攻击的半径Y")]
    public float splitAttackradiusX = 3;
    [Tooltip("分裂攻击的半径X")]
    public float splitAttackradiusY = 3;
    public bool drawRadius;

    public float offSetY;

    /// <summary>
    /// Reused on every GetPropertyAddition call, so callers get the same instance with its
    /// attackPower overwritten each time.
    /// </summary>
    private PropertyEntity _wrapP = new PropertyEntity();

    private void Update()
    {
        if (CanActive() && CharactorUtil.IsValid(cha.currentTarget))
        {
            Active();
        }

        if (_isActive)
        {
            // Example: with lastSpellTime 10 and time 5, the frenzy lasts until Time.time passes
            // 15, and Crazy is called again every frame before that.
            if (lastSpellTime + levelDatas[level - 1].time < Time.time)
            {
                _isActive = false;
                _aExtention.Calm();
                // Refreshing after clearing _isActive makes the recomputed properties leave out
                // the attack bonus.
                cha.property.RefreshFiled();
            }
            else
            {
                _aExtention.Crazy();
            }
        }
    }

    public override PropertyEntity GetPropertyAddition()
    {
        if (level > 0)
        {
            if (_isActive)
            {
                _wrapP.attackPower = levelDatas[level - 1].attackPower;
            }
            else
            {
                _wrapP.attackPower = 0;
            }

            return _wrapP;
        }
        // Null at level 0 means the skill adds nothing.
        return null;
    }

    private void OnAfterAttack(HurtData hd)
    {
        if (_isActive && hd.fromType == HurtFromType.NormalAttack)
        {
            List<string> targetIds = new List<string>();
            for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
            {
                temp = GameScriptManager.instance.allChasList[i];
                if (CharactorUtil.IsValid(temp) && temp != hd.to && temp.camp != cha.camp)
                {
                    // Offsets are measured from this skill's transform, and offSetY moves the box
                    // centre up, matching the box drawn in OnDrawGizmos.
                    float offsetX = temp.transform.position.x - transform.position.x;
                    float offsetY = temp.transform.position.y - transform.position.y - this.offSetY;
                    // Keeps only characters on the side the character faces; one exactly level
                    // with it (offsetX 0) is left out.
                    if (cha.faceDirection == DirectionType.Right && offsetX > 0 || cha.faceDirection == DirectionType.Left && offsetX < 0)
                    {
                        // splitAttackradiusX is the full forward reach, while splitAttackradiusY
                        // is half the height. Example: with both at 3 and offSetY 0, an enemy 2
                        // ahead and 2.5 above is hit, but one 3 ahead is not.
                        if (Mathf.Abs(offsetX) < splitAttackradiusX && Mathf.Abs(offsetY) < splitAttackradiusY)
                        {
                            targetIds.Add(temp.id);
                        }
                    }
                }
            }

            // Called even when no ids were collected, in which case no one is hurt.
            DoSkill(targetIds, hd.crit);
        }
    }

    private BaseCharactor temp;
    private void DoSkill(List<string> targetIds, bool crit)
    {

        // Example: attack 100 on a crit with critAttackPercent 150 and splitAttackPercent 50 gives
        // 100 * 1.5 * 0.5 = 75 per split target.
        float hurt = cha.property.attackPower;
        if (crit)
        {
            hurt *= cha.property.critAttackPercent / 100f;
        }
        hurt *= levelDatas[level - 1].splitAttackPercent / 100f;
        for (int i = 0; i < targetIds.Count; i++)
        {
            BaseCharactor target = (BaseCharactor)GameScriptManager.instance.GetScript(targetIds[i]);
            Hurt(target, hurt);
        }
    }

    private void Active()
    {
        // The frenzy starts only when the animation callback reports success.
        if (PlaySkill(OnFinishSkillAni))
        {
            RecordDirectParam("Active");
        }
    }

    private void OnFinishSkillAni(bool result)
    {
        if (result)
        {
            _aExtention.Crazy();
            _isActive = true;
            cha.property.RefreshFiled();
        }
    }

    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return levelDatas;
    }

    /// <summary>
    /// _init keeps the handlers from being subscribed twice if OnSetCha runs more than once.
    /// </summary>
    private bool _init;
    protected override void OnSetCha()
    {
        if (!_init)
        {
            _init = true;
            _aExtention = cha.bodyAnimator.GetComponent<AvalonAniExtention>();
            cha.OnFinishInitEvent += OnFinishInitCha;
            cha.AddOnAfterAttackEvent(OnAfterAttack);
        }
    }

    private void OnFinishInitCha()
    {
        // Fetches the extension again once the character reports it has finished initialising, so
        // the reference follows the body animator present at that point.
        _aExtention = cha.bodyAnimator.GetComponent<AvalonAniExtention>();
    }


    private void OnDrawGizmos()
    {
        if (drawRadius)
        {
            Gizmos.color = Color.gray;
            Vector3 center = transform.position;
            center.y += offSetY;
            // Moving the centre half a width toward the facing side makes the box span from the
            // character to splitAttackradiusX, the same region OnAfterAttack tests. Facing right
            // is assumed when cha is null.
            if (cha != null && cha.faceDirection == DirectionType.Left)
            {
                center.x -= splitAttackradiusX / 2;
            }
            else
            {
                center.x += splitAttackradiusX / 2;
            }
            Gizmos.DrawWireCube(center, new Vector3(splitAttackradiusX, splitAttackradiusY * 2f, 0));
        }
    }
}
