/// <summary>
/// Seven battle states, from Ready (0) through ShowResult (6).
/// </summary>
public enum FBattleState
{
    Ready,
    Running,
    OptBag,
    Pause,
    Win,
    Failed,
    ShowResult
}
