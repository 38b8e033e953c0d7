/*
 * Throws a fan of knives when the cast animation ends. Each knife reports hits through OnHit,
 * which damages the target by a percentage of attack power. Each hit may also roll into the
 * character's KaitoMulAttackSkill, so bouncing needs both this skill's chance and that skill's own
 * chance.
 */
using UnityEngine;

public class KaitoFlyKnifeSkill : ACDChaSkill
{
    [System.Serializable]
    public class KaitoFlyKnifeSkillLevelData : BaseCDSkillLevelData
    {
        public float triggerMulAttackPercentChance;
        public float attackPowerPercent;
    }

    public KaitoFlyPath knifePre;
    public int knifeCount = 5;
    public float angle = 1f;

    public KaitoFlyKnifeSkillLevelData[] levelDatas = null;

    void Update()
    {
        // Only runs for AI-controlled characters, and only while the current target is inside
        // attack range.
        if (CanActive() && !cha.playerControl)
        {
            if (CharactorUtil.IsValid(cha.currentTarget))
            {
                if (CharactorUtil.InAttackArea(cha, cha.currentTarget))
                {
                    Active();
                }
            }
        }
    }

    private KaitoMulAttackSkill _mulAttackSkill;

    private KaitoMulAttackSkill mulAttackSkill
    {
        get
        {
            // Searches the character's skills for the first KaitoMulAttackSkill and caches it. If
            // none is found, the search repeats on each access.
            if(_mulAttackSkill == null)
            {
                for(int i = 0; i < cha.skillManager.skills.Count; i++)
                {
                    if(cha.skillManager.skills[i] is KaitoMulAttackSkill)
                    {
                        _mulAttackSkill = cha.skillManager.skills[i] as KaitoMulAttackSkill;
                        break;
                    }
                }
            }

            return _mulAttackSkill;
        }
    }

    private void Active()
    {
        if(PlaySkill(OnFinishSkill))
        {
            if(cha.currentTarget != null)
            {
                cha.controller.FaceToTarget(cha.currentTarget.transform.position);
            }
            RecordDirectParam("Active");
        }
    }

    private void OnFinishSkill(bool result)
    {
        if (!result)
            return;

        float toRight = 0;
        bool hasTarget = false;
        Quaternion targetRotate = Quaternion.identity;
        // With a target, the fan is built around +x and then rotated toward the target. Without
        // one, the fan is centred on the facing side, using PI radians for left.
        if(cha.currentTarget != null)
        {
            Vector2 dire = cha.currentTarget.transform.position - cha.transform.position;
            targetRotate = Quaternion.FromToRotation(Vector2.right, dire);
            hasTarget = true;
        }
        else
        {
            if(cha.faceDirection == DirectionType.Left)
            {
                toRight = Mathf.PI;
            }
        }

        // The angle is in radians. With angle 1 and 5 knives, perAngle is 0.2 and the offsets are
        // -0.5, -0.3, -0.1, 0.1 and 0.3.
        float perAngle = angle / knifeCount;
        for(int i = 0; i < knifeCount; i++)
        {
            var path = Object.Instantiate(knifePre) as KaitoFlyPath;
            path.transform.position = cha.bodyRoot.shootPoint.position;
            path.camp = cha.camp;
            path.OnHitEvent = OnHit;

            float dAngle = toRight + i * perAngle + (-angle / 2);
            Vector2 dire = Vector2.zero;
            dire.x = Mathf.Cos(dAngle);
            dire.y = Mathf.Sin(dAngle);

            if(hasTarget)
            {
                dire = targetRotate * dire;
            }

            path.MoveTo(dire);
        }
    }

    private void OnHit(BaseCharactor target, bool left)
    {
        if(target != null)
        {
            DoSkill(target.id, left);
        }
    }

    private void DoSkill(string targetId, bool left)
    {
        // The target is recorded by id and looked up again, so the hit can be resolved from that
        // id alone.
        RecordDirectParam("DoSkill", targetId);
        var target = GameScriptManager.instance.GetScript(targetId) as BaseCharactor;
        if(target != null)
        {
            DirectionType directionType = DirectionType.Right;
            if(left)
            {
                directionType = DirectionType.Left;
            }

            // For example, attackPowerPercent 150 with attack power 40 gives 60 damage.
            float power = levelDatas[level - 1].attackPowerPercent * cha.property.attackPower / 100;
            Hurt(target, power, directionType);

            if (Random.Range(0f, 100f) < levelDatas[level - 1].triggerMulAttackPercentChance)
            {
                if(mulAttackSkill != null)
                {
                    // Passes crit as false; the multi-attack skill still makes its own
                    // chancePercent roll.
                    mulAttackSkill.TriggerByTarget(target, false);
                }
            }
        }
    }

    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return levelDatas;
    }
}
