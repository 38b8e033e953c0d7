/*
 * Holds one agent's behaviour tree: its root built from an XML resource, a blackboard that node
 * delegates can use to share named values, and the host character named in log lines. Execute runs
 * a single tick as Enter, Execute and Exit on the root and discards the root's returned state.
 */
using System;
using System.Collections.Generic;
namespace Syrivel.BeTree
{
    [Serializable]
    public class BehaviorTree
    {
        public Blackboard blackBoard = new Blackboard();
        public BaseCharactor host;
        public BtNode root;
        public bool EnableLog;
        //=============方法====================
        public BehaviorTree(string aiDoc)
        {
            // Goes through BeTreeCreator, which caches the XML but creates new nodes for this
            // tree.
            root = BeTreeCreator.LoadBeTree(aiDoc);
        }

        /// <summary>
        /// Leaves root null; it must be assigned before Execute.
        /// </summary>
        public BehaviorTree()
        {
        }
        public void Execute()
        {
            if (EnableLog)
            {
                // host is read only when logging is on, so it must be set whenever EnableLog is
                // true.
                UnityEngine.Debug.Log("开始执行******************"+host.charactorName);
            }
            root.Enter(this);
            root.Execute(this);
            root.Exit(this);
            if (EnableLog)
            {
                UnityEngine.Debug.Log("执行完成******************" + host.charactorName);
            }
        }
    }







    public class Blackboard
    {
        public readonly Dictionary<string, object> db = new Dictionary<string, object>();
        //================方法======================
        public Blackboard()
        {
        }
        public object Get(string name)
        {
            // Throws for a missing name, unlike Get<T>, which returns the type's default value.
            return db[name];
        }
        public T Get<T>(string name)
        {
            if (db.ContainsKey(name))
            {
                // The cast throws if the stored value is not a T.
                return (T)db[name];
            }
            return default(T);
        }
        
        public void Add(string name,object data)
        {
            db[name] = data;
        }
        
        public void Delete(string name)
        {
            if (db.ContainsKey(name))
            {
                db.Remove(name);
            }
        }
        
        /// <summary>
        /// Indexer assignment already inserts or replaces, so Update and Add have the same effect.
        /// </summary>
        public void Update(string name,object data)
        {
            if (db.ContainsKey(name))
            {
                db[name] = data;
            }

            else
            {
                Add(name, data);
            }
        }
        public bool ContainsKey(string name)
        {
            return db.ContainsKey(name);
        }
    }
}
