/*
 * Cell of a map grid holding its column and row, walkability, a cost multiplier, the characters
 * currently on it, and f, g, h and parent fields of the kind a path search fills in. The character
 * list is kept as a set by reference. Both count properties first remove null entries, so reading
 * them changes the list.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

namespace Syrivel.plugins
{
    [Serializable]
    public class GridNode
    {
        public bool walkable = true;
        public List<BaseCharactor> chasList = new List<BaseCharactor>();

        public int x;
        public int y;
        public float f;
        public float g;
        public float h;
        public float costMultiplier = 1.0f;
        public NodeType type;
        public Vector3 center;
        public GridNode parent;

        public GridNode(int x, int y)
        {
            this.x = x;
            this.y = y;

        }
        public void Add(BaseCharactor cha)
        {
            if (!chasList.Contains(cha))
            {
                chasList.Add(cha);
            }
        }
        public void Remove(BaseCharactor cha)
        {
            if (chasList.Contains(cha))
            {
                chasList.Remove(cha);
            }
        }
        public int chaCount{
            get{
                // Pruning before counting keeps entries that have become null out of the count.
                chasList.RemoveAll((item) => { return item == null;});
                return chasList.Count;
            }
        }
        public int longRangeChaCount{
            get{
                chasList.RemoveAll((item) => { return item == null;});
                int count = 0;
                for(int i = 0; i < chasList.Count; i++){
                    // Counts only characters whose attackType is LongRange, after the same
                    // pruning.
                    if(chasList[i].attackType == AttackType.LongRange){
                        count++;
                    }
                }
                return count;
            }
        }
    }
}
