/*
 * Composite that runs children in order and stops at the first Failure or Running, returning it.
 * When every child succeeds, including when there are none, it returns Success; a failed
 * precondition gives Failure.
 */
using System;

namespace Syrivel.BeTree
{
    [Serializable]
    public class SequenceNode : BtNode
    {

        public SequenceNode()
        {
        }


        /*============================方法==================================*/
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
                    // For example, Success, Running, Failure stops at the second child and returns
                    // Running.
                    if (state == BtState.Failure || state == BtState.Running)
                    {
                        return state;
                    }
                }
                return BtState.Suceess;
            }
            return BtState.Failure;
        }
    }
    
}
