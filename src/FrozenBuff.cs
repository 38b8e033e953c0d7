/*
 * Keeps the character frozen every frame for the buff's duration and thaws it on Exit.
 */
using UnityEngine;

public class FrozenBuff : BaseBuff {
    protected override void Execute()
    {
        if (buffManager != null)
        {
            // A dead character ends the buff at once through Exit, which thaws it and removes the
            // buff.
            if (!buffManager.charactor.dead)
            {
                buffManager.charactor.controller.Frozen();
            }
            else
            {
                Exit();
            }
            
        }
    }

    protected override void Exit()
    {
        if (buffManager != null)
        {
            buffManager.charactor.controller.Thaw();
        }
        base.Exit();
        Invoke("RemoveSelf", 2);
    }

}
