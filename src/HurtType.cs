/// <summary>
/// Four hurt kinds: physics, magic, cure and holy; PhysicsDamage is 0.
/// </summary>
public enum HurtType
{
    PhysicsDamage,
    MagicDamage,
    Cure,
    HolyDamage
}
