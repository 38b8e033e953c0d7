/*
 * A stackable OtherItem that carries a star drop chance in percent.
 */
using UnityEngine;

public class EquipmentStar : OtherItem
{
    public float starDropRatePercent;

    public override bool IsSingle
    {
        get
        {
            return false;
        }
    }
}
