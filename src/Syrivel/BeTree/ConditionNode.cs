/*
 * Leaf node that is only a check: the delegate and args passed to the constructor become its
 * precondition, and Execute maps the result to Success or Failure.
 */
using UnityEngine;

using System;
namespace Syrivel.BeTree
{
    [Serializable]
    public class ConditionNode : BtNode
    {
        public ConditionNode(PreConditionCheckFunc ckFun, params object[] args)
        {
            SetPreConditionFun(ckFun, args);
        }

        /*==========================方法==========================*/
        public override BtState Execute(BehaviorTree bt)
        {
            //结点条件执行与否
            bool executeBt = MeetCondition(bt);
            if (executeBt)
            {
                return BtState.Suceess;
            }
            return BtState.Failure;
        }
    }
}
