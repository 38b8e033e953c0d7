/*
 * Per-character battle totals; CompareTo orders by outgoing damage, highest first, and puts this
 * record before a null one.
 */
using UnityEngine;
using System;

[Serializable]
public class ChaBattleData : IComparable<ChaBattleData>
{
    public string chaName;
    public long outHurtValue = 0;
    public long getHurtValue = 0;

    public long outCureValue = 0;
    public long getCureValue = 0;

    public int CompareTo(ChaBattleData other)
    {
        if(other == null)
        {
            return -1;
        }
        return (int)(other.outHurtValue - this.outHurtValue);
    }
}
