/// <summary>
/// Six net battle states, from Ready (0) through Draw (5).
/// </summary>
public enum BattleNetGameStatus
{
    Ready,
    Running,
    Pause,
    Win,
    Fail,
    Draw
}
