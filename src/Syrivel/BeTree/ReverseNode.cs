/*
 * Decorator that ticks only its first child and swaps Success with Failure. Running and any other
 * state pass through unchanged, and further children are never ticked.
 */
using UnityEngine;

using System;
namespace Syrivel.BeTree
{
    [Serializable]
    public class ReverseNode : BtNode
    {
        public ReverseNode()
        {
        }

        /*==========================方法===========================*/
        public override BtState Execute(BehaviorTree bt)
        {
            //结点条件执行与否
            if (MeetCondition(bt))
            {
                if (children.Count == 0)
                {
                    UnityEngine.Debug.LogError("反向结点，必须有一个子结点");
                }
                children[0].Enter(bt);
                BtState stateOld = children[0].Execute(bt);
                children[0].Exit(bt);
                // ret starts as the child's state, so Running passes through unchanged.
                BtState ret = stateOld;
                if (stateOld == BtState.Failure)
                {
                    ret = BtState.Suceess;
                }
                else if (stateOld == BtState.Suceess)
                {
                    ret = BtState.Failure;
                }
                return ret;
            }
            return BtState.Failure;
        }
    }
    
}
