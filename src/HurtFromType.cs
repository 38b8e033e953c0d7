/// <summary>
/// Five hurt sources, from NormalAttack (0) through Buff (4).
/// </summary>
public enum HurtFromType
{
    NormalAttack,
    ChaSkill,
    Effect,
    PlayerSkill,
    Buff
}
