/*
 * Composite that ticks every child in order with Enter, Execute and Exit and combines their
 * results: any Failure wins, otherwise any Running, otherwise Success. With no children it returns
 * Success, and a failed precondition skips all children.
 */
using UnityEngine;

using System;
namespace Syrivel.BeTree
{
    [Serializable]
    public class ParallelAndNode : BtNode
    {

        public  ParallelAndNode()
        {
        }

        /*==========================方法============================*/
        public override BtState Execute(BehaviorTree bt)
        {
            //结点条件执行与否
            if (MeetCondition(bt))
            {
                BtState ret = BtState.Suceess;
                for (int i = 0; i < children.Count; i++)
                {
                    children[i].Enter(bt);
                    BtState state = children[i].Execute(bt);
                    children[i].Exit(bt);
                    // For example, results Running, Failure, Success give Failure, and Success,
                    // Running give Running.
                    if (state == BtState.Running && ret != BtState.Failure)
                    {
                        ret = state;
                    }
                    // Once Failure is reached, it is kept, because the Running check above
                    // does not overwrite it.
                    if (state == BtState.Failure)
                    {
                        ret = state;
                    }
                }
                return ret;
            }
            return BtState.Failure;
        }

        public override void Exit(BehaviorTree bt)
        {
        }
    }
}
