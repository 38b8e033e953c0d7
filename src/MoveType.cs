/// <summary>
/// Two ways to move: Lerp (0, the default) and Direct.
/// </summary>
public enum MoveType
{
    Lerp,
    Direct
}
