/*
 * Composite that ticks every child and combines their results the opposite way: any Success wins,
 * otherwise any Running, otherwise Failure, so no children gives Failure.
 */
using UnityEngine;

using System;
namespace Syrivel.BeTree
{
    [Serializable]
    public class ParallelOrNode : BtNode
    {
        public  ParallelOrNode()
        {
        }

        /*==========================方法============================*/
        public override BtState Execute(BehaviorTree bt)
        {
            //结点条件执行与否
            if (MeetCondition(bt))
            {
                BtState ret = BtState.Failure;
                for (int i = 0; i < children.Count; i++)
                {
                    children[i].Enter(bt);
                    BtState state = children[i].Execute(bt);
                    children[i].Exit(bt);
                    // For example, Failure, Running, Success gives Success, and Failure, Running
                    // gives Running; every child still runs after a Success.
                    if (state == BtState.Running && ret != BtState.Suceess)
                    {
                        ret = state;
                    }
                    if (state == BtState.Suceess)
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
