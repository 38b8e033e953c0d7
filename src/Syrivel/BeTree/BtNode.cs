/*
 * Base node class. It keeps children in insertion order, an optional precondition delegate with
 * stored arguments, and a flag that negates the precondition. Subclasses override the Enter,
 * Execute and Exit hooks; by default Execute returns Success and Exit does nothing.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

namespace Syrivel.BeTree
{
    [Serializable]
    public class BtNode
    {
        public string description;
        //=========================变量==========================
        protected PreConditionCheckFunc pcf;
        protected object[] preArgs;
        //前提条件是否反向执行
        protected bool reversePreCondition = false;

        //=========================方法==========================
        public List<BtNode> children = new List<BtNode>();
        public BtNode()
        {
        }
        /// <summary>
        /// No precondition means true. With reversePreCondition set, the delegate's result is
        /// negated, so a check returning false lets the node run.
        /// </summary>
        protected virtual bool MeetCondition(BehaviorTree bt)
        {
            if (pcf != null)
            {
                if (reversePreCondition)
                {
                    return !pcf(bt, preArgs);
                }
                return pcf(bt, preArgs);
            }
            return true;
        }
        public virtual void Enter(BehaviorTree bt)
        {
            if (bt.EnableLog)
            {
                UnityEngine.Debug.Log(description + "->");
            }
        }

        public virtual BtState Execute(BehaviorTree bt)
        {
            return BtState.Suceess;
        }

        public virtual void Exit(BehaviorTree bt)
        {
        }


        /// <summary>
        /// The duplicate check is by reference, so an instance is added at most once.
        /// </summary>
        public void AddChild(BtNode node)
        {
            if (!children.Contains(node))
            {
                children.Add(node);
            }
        }
        /// <summary>
        /// The args are kept as given and passed unchanged to every check call.
        /// </summary>
        public void SetPreConditionFun(PreConditionCheckFunc _pcf, object[] _args)
        {
            pcf = _pcf;
            preArgs = _args;
        }

        public void SetReversePreCondition(bool revere)
        {
            reversePreCondition = revere;
        }
        
    }
}
