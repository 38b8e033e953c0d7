/*
 * Composite that ticks every child in order and ignores their results. It returns Success whenever
 * its precondition holds and Failure otherwise.
 */
using System;

namespace Syrivel.BeTree
{
    [Serializable]
    //永真结点，使树保持为执行时初始状态，保证下次执行时从根结点开始，save and reentrant
    public class TrueNode : BtNode
    {
        public TrueNode()
        {
        }

        /*==========================方法===========================*/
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
                }
                // For example, children that return Failure and Running still yield Success.
                return BtState.Suceess;
            }
            return BtState.Failure;
        }
    }
    
}
