/*
 * Freezes the character's controller and sets the stun animation flag on entry, freezes it again
 * on every Execute, and thaws it and clears the flag on Exit.
 */
using UnityEngine;

public class StunBuff : BaseBuff
{
    public Animator anim;
    public string aniParam = "stun";

    protected override void Enter()
    {
        anim.SetBool("stun", true);
        if (buffManager != null)
        {
            buffManager.charactor.controller.Frozen();
        }

        base.Enter();
    }

    protected override void Execute()
    {
        if (buffManager != null)
        {
            buffManager.charactor.controller.Frozen();
        }
    }

    protected override void Exit()
    {
        if (buffManager != null)
        {
            buffManager.charactor.controller.Thaw();
        }
        anim.SetBool("stun", false);
        base.Exit();
    }
}
