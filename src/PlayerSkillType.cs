/// <summary>
/// Seven skill kinds, from None (0) through SelfAllHeros (6).
/// </summary>
public enum PlayerSkillType
{
    None,
    SelfSingleCha,
    SelfRangChas,
    EnimyRangChas,
    SelfAllChas,
    EnimyAllChas,
    SelfAllHeros
}
