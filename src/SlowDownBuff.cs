/*
 * Slows a controllable, non-invincible character by scaling move speed, attack speed and animation
 * speed to slowPercent of normal; Exit restores only the animator speed.
 */
using UnityEngine;

public class SlowDownBuff : BaseBuff
{

    [Header("是否不按基础攻击速度减速", order = 0)]
    [Header("如果勾选，则slowPercent无用，请使用property进行减速", order = 1)]
    public bool noBaseSlow = false;

    [Header("表示减速到原来的百分比之多少，如果为100则不减速")]
    [Range(0.0f, 100.0f)]
    public float slowPercent = 50.0f;

    protected override void Execute()
    {
        if (cha != null && cha.controllable && !cha.invincible)
        {
            if (!noBaseSlow)
            {
                // Example: baseMoveSpeed 4 and slowPercent 50 give moveSpeed 2 and an animator
                // speed of 0.5.
                cha.property.moveSpeed = cha.property.baseMoveSpeed * (slowPercent / 100.0f);
                buffManager.charactor.property.attackSpeedPercent = slowPercent;
                buffManager.charactor.bodyAnimator.speed = slowPercent / 100.0f;
            }
        }
    }


    protected override void Exit()
    {
        if (buffManager.charactor.controllable)
        {
            buffManager.charactor.bodyAnimator.speed = 1;
        }
        base.Exit();
    }
}
