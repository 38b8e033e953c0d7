/// <summary>
/// Two game modes: SingleBattle (0, the default) and WWWBattle.
/// </summary>
public enum GameMode
{
    SingleBattle,
    WWWBattle
}
