/// <summary>
/// Battle results: Default is 0, then Win and Fail.
/// </summary>
public enum FBattleResultType
{
    Default,
    Win,
    Fail
}
