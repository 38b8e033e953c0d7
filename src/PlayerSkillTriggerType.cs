/// <summary>
/// Two trigger kinds: Direct (0, the default) and EffectAnimation.
/// </summary>
public enum PlayerSkillTriggerType
{
    Direct,
    EffectAnimation
}
