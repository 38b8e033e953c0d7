/*
 * Performs a melee area strike that hits every enemy inside a box in front of the owner when its
 * animation finishes. Update activates it only when the cooldown allows, the target is in range
 * and the owner faces the target. Active plays the skill animation at attack speed and marks an
 * attack time. When the animation finishes, each enemy inside the box goes to EnterSkillHurt.
 * SureHit then applies damage from level data, a hit effect and a temporary material swap.
 */
using UnityEngine;
using System;

public class EgohanAreaAttackSkill : ACDChaSkill
{
    [Serializable]
    public class EgohanAreaAttackSkillLevelData : BaseCDSkillLevelData
    {
        public int damage;
        //增加的百分比值
        public float addAttackPowerPercent;
    }

    /// <summary>
    /// Only toggles the editor gizmo in OnDrawGizmos.
    /// </summary>
    public bool drawRadius = false;

    [Tooltip("分裂攻击的半径Y")]
    public float splitAttackradiusX = 3f;
    [Tooltip("分裂攻击的半径X")]
    public float splitAttackradiusY = 3f;

    public EgohanAreaAttackSkillLevelData[] levelDatas;

    public Material hurtMaterial;
    public float switchMaterialTime = 0.1f;

    public NormalEffect effectPre;

    public float offSetY;

    public string skillAniParam;

    private BaseCharactor temp;


    void Update()
    {
        if (CanActive() && CharactorUtil.IsValid(cha.currentTarget) && CharactorUtil.InAttackArea(cha, cha.currentTarget)
            && CharactorUtil.InSameDirection(cha, cha.currentTarget.transform.position)
            )
        {
            Active();
        }
    }

    private void Active()
    {
        if (PlayOtherSkill(skillAniParam, OnFinishSkill))
        {
            float percent = cha.property.attackSpeedPercent / 100f;
            cha.bodyAnimator.speed = percent;
            // Updating the behaviour's last attack time alongside the skill keeps the normal
            // attack timer in step with this swing.
            cha.behaviour.lastAttackTime = Time.time;
            RecordDirectParam("Active");
        }
    }

    private void OnFinishSkill(bool result)
    {
        if (result)
        {
            for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
            {
                temp = GameScriptManager.instance.allChasList[i];
                if (CharactorUtil.IsValid(temp))
                {
                    if (temp.camp != cha.camp)
                    {
                        // Offsets are measured from this object's transform, with offSetY shifting
                        // the box vertically.
                        float x = temp.transform.position.x - transform.position.x;
                        float y = temp.transform.position.y - transform.position.y - offSetY;
                        // Only enemies on the facing side count. An x of exactly 0 is excluded
                        // either way.
                        if ((cha.faceDirection == DirectionType.Right && x > 0)
                           || (cha.faceDirection == DirectionType.Left && x < 0f))
                        {
                            // The box spans 0 to splitAttackradiusX in front and
                            // ±splitAttackradiusY around the shifted center. This matches the
                            // gizmo drawn in OnDrawGizmos.
                            if (Mathf.Abs(x) < splitAttackradiusX && Mathf.Abs(y) < splitAttackradiusY)
                            {

                                EnterSkillHurt(temp);
                            }
                        }

                    }
                }
            }
        }

    }

    protected override void SureHit(BaseCharactor target)
    {
        // For example, attackPower 200 with addAttackPowerPercent 30 and damage 50 gives 200 * 30
        // / 100 + 50 = 110.
        float value = cha.property.attackPower * levelDatas[level - 1].addAttackPowerPercent / 100f + levelDatas[level - 1].damage;
        Hurt(target, value);

        AddEffect(target);
    }

    private void AddEffect(BaseCharactor target)
    {
        if (effectPre != null)
        {
            NormalEffect effect = Instantiate<NormalEffect>(effectPre);
            // The target's scale is the starting point. Only the x value is forced to -1 when the
            // target stands left of the owner; otherwise the target's own x scale is kept.
            Vector3 scale = target.transform.localScale;
            if (target.transform.position.x < cha.transform.position.x)
            {
                scale.x = -1;
            }
            effect.transform.localScale = scale;
            effect.transform.position = target.middlePoint.transform.position;
            effect.Active();
        }

        if (hurtMaterial != null)
        {
            EFXManager.instance.SwithMaterial(target, hurtMaterial, switchMaterialTime);
        }
    }

    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return levelDatas;
    }

    void OnDrawGizmos()
    {
        if (drawRadius)
        {
            Gizmos.color = Color.gray;
            Vector3 pos = transform.position;
            pos.y += offSetY;
            if (cha != null && cha.faceDirection == DirectionType.Left)
            {
                pos.x -= splitAttackradiusX / 2f;
            }
            else
            {
                pos.x += splitAttackradiusX / 2f;
            }
            // Width is one radius and height is two radii, with the center half a width toward the
            // facing side.
            Gizmos.DrawWireCube(pos, new Vector3(splitAttackradiusX, splitAttackradiusY * 2f, 0));

        }
    }
}
