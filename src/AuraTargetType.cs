/// <summary>
/// Two aura target groups: Friend (0, the default) and AllEnemies.
/// </summary>
public enum AuraTargetType
{
    Friend,
    AllEnemies
}
