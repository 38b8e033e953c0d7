/*
 * Enlarges the character's body and multiplies its attack power while active, then resets both to
 * 1 on Exit; DoPreBuff merges a previous GrowBuff's bonuses into this one.
 */
using UnityEngine;

public class GrowBuff :BaseBuff
{
    public float MaxBodySizeScale=5;
    public float bodySizeScale = 1.5f;//初始身体缩放倍数
    public float attackPowerPercent=200;//攻击力百分比

    protected override void Enter()
    {
        base.Enter();
        // Capped: with MaxBodySizeScale 5, a scale of 6 becomes 5.
        bodySizeScale = bodySizeScale > MaxBodySizeScale ? MaxBodySizeScale : bodySizeScale;
        cha.controller.Grow(bodySizeScale);
        // Percent becomes a multiplier: 200 gives 2.
        cha.property.attackPowerMul = attackPowerPercent/100f;
    }

    protected override void Exit()
    {
        base.Exit();
        cha.controller.Grow(1f);
        cha.property.attackPowerMul = 1f;
    }

    public override void DoPreBuff(BaseBuff preBuff)
    {
        // Adds only the previous buff's excess over 1 and over 100, so two 1.5-scale, 200-percent
        // buffs give 2.0 and 300. The cast throws if preBuff is not a GrowBuff.
        GrowBuff growBuff=(GrowBuff) preBuff;
        if (growBuff.bodySizeScale>1)
        {
            bodySizeScale += growBuff.bodySizeScale - 1;
        }
        if (growBuff.attackPowerPercent>100)
        {
            attackPowerPercent += growBuff.attackPowerPercent - 100;
        }
    }
}
