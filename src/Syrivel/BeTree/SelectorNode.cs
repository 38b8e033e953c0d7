/*
 * Composite that tries children in order and stops at the first one returning Success or Running,
 * returning that state. If every child fails, there are no children, or the precondition fails, it
 * returns Failure.
 */
using UnityEngine;

using System;
namespace Syrivel.BeTree
{
    [Serializable]
    public class SelectorNode : BtNode
    {
        public SelectorNode()
        {
        }


        /*==========================方法=============================*/
        public override BtState Execute(BehaviorTree bt)
        {
            //结点条件执行与否
            if (MeetCondition(bt))
            {
                for (int i = 0; i < children.Count; i++)
                {
                    children[i].Enter(bt);
                    BtState state = children[i].Execute(bt);
                    children[i].Exit(bt);
                    // Once a child succeeds or is running, the later children are not entered on
                    // this tick.
                    if (state == BtState.Running || state == BtState.Suceess)
                    {
                        return state;
                    }
                }
                return BtState.Failure;
            }
            return BtState.Failure;
        }

        public override void Exit(BehaviorTree bt)
        {
        }
    }
}
