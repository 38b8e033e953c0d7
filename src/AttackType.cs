/// <summary>
/// Attack kinds; None is 0, the default, then Melee and LongRange.
/// </summary>
public enum AttackType
{
    None,
    Melee,
    LongRange
}
