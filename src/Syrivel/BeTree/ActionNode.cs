/*
 * Leaf node that runs a delegate with arguments fixed at construction. It returns Failure when its
 * precondition fails and the delegate's own state otherwise.
 */
using System;

namespace Syrivel.BeTree
{
    //行为结点
    [Serializable]
    public class ActionNode : BtNode
    {
        private ActionFun _aFun;
        private object[] _args;
        //args里的数据与ActionFun方法的参数保持一致
        public ActionNode(ActionFun aFun, params object[] args)
        {
            _args = args;
            _aFun = aFun;
        }

        /*==========================方法============================*/
        public override BtState Execute(BehaviorTree bt)
        {
            if (MeetCondition(bt))
            {
                if (_aFun != null)
                {
                    return _aFun(bt, _args);
                }
            }
            else
            {
                return BtState.Failure;
            }
            // Reached only when the precondition passes and the delegate is null, which counts as
            // Success.
            return BtState.Suceess;
        }

    }
}
