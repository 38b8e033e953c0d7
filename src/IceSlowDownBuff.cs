/*
 * Adds a tint to SlowDownBuff. Enter collects the character's switchable sprite renderers and sets
 * their colour to color, keeping alpha. Execute reapplies the tint every frame, and Exit restores
 * the body's default colour.
 */
using UnityEngine;
using Syrivel.plugins;

public class IceSlowDownBuff : SlowDownBuff
{
    public Color color;
    private SpriteRenderer[] sprites;
    protected override void Enter()
    {
        base.Enter();
        // If the body colour is locked at entry, sprites stays null and neither Execute nor Exit
        // recolours anything.
        if (!buffManager.charactor.bodyRoot.lockColor)
        {
            if (buffManager != null)
            {
                sprites = GlobalUtil.GetCanSwitchSpriteRendersFromChildren(buffManager.charactor.bodyRoot.transform).ToArray();
            }
            if (sprites != null)
            {
                GlobalUtil.ChangeColorIgnorAlpha(sprites, color);
            }
        }
    }

    protected override void Execute()
    {
        base.Execute();
        if (!buffManager.charactor.bodyRoot.lockColor)
        {
            if (sprites != null)
            {
                GlobalUtil.ChangeColorIgnorAlpha(sprites, color);
            }
        }


    }

    protected override void Exit()
    {
        if (!buffManager.charactor.bodyRoot.lockColor)
        {
            if (sprites != null)
            {
                GlobalUtil.ChangeColorIgnorAlpha(sprites, buffManager.charactor.bodyRoot.defualtColor);
            }
        }
        base.Exit();
    }
}
