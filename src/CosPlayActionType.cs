/// <summary>
/// Nine CosPlay action kinds, from Attack (0) through Custom (8).
/// </summary>
public enum CosPlayActionType
{
    Attack,
    Speak,
    Move,
    FaceTo,
    Idle,
    Die,
    Relive,
    Skill,
    Custom
}
