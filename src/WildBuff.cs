/*
 * Adds attack power equal to amount percent of the character's max health on top of the base
 * property bonus, while the buff is active.
 */
using UnityEngine;

public class WildBuff : BaseBuff
{

    protected PropertyEntity addProperty;
    protected override void Enter()
    {
        base.Enter();
        addProperty = new PropertyEntity();
    }



    public override PropertyEntity GetPropertyAddition()
    {
        // Example: maxHealth 1000 and amount 5 give 50 attack power; addProperty only exists after
        // Enter has run.
        addProperty.attackPower = buffManager.charactor.property.maxHealth*amount / 100.0f;

        if (_active)
        {
            return property + addProperty;
        }
        else
        {
            return null;
        }

    }
}
