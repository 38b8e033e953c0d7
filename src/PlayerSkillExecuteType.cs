/// <summary>
/// Three execute kinds: Direct (0), SkillRing and Hurt.
/// </summary>
public enum PlayerSkillExecuteType
{
    Direct,
    SkillRing,
    Hurt
}
