/// <summary>
/// Eleven triggers, from None (0) through GetCritDamage (10).
/// </summary>
public enum TriggerType
{
    None,
    NormalAttack,
    SpellSkill,
    CritAttack,
    GetNormallAttack,
    GetChaSkillAttack,
    GetPhysicsDamage,
    GetMagicDamage,
    GetCure,
    GetHolyDamage,
    GetCritDamage
}
