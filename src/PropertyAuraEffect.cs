/// <summary>
/// Supplies the aura's property bonus for each target: selfProperty for the wearer's camp,
/// enemyProperty for any other camp, and null when either character is missing.
/// </summary>
public class PropertyAuraEffect : AAuraEffect
{
    public PropertyEntity selfProperty;
    public PropertyEntity enemyProperty;
    public override PropertyEntity GetPropertyAdditionForTarget(BaseCharactor target)
    {
        if(target != null && cha != null)
        {
            if(target.camp == cha.camp)
            {
                return selfProperty;
            }
            else
            {
                return enemyProperty;
            }
        }
        return null;
    }
}
