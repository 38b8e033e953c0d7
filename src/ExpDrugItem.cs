/*
 * A stackable OtherItem whose UseTo adds its expPoint to the given hero's experience.
 */
using UnityEngine;

public class ExpDrugItem : OtherItem
{
    public int expPoint;

    public void UseTo(BaseCharactor hero)
    {
        hero.property.AddExperience(expPoint);
    }

    public override bool IsSingle
    {
        get
        {
            return false;
        }
    }
}
