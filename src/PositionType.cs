/// <summary>
/// Three positions: Bottom (0, the default), Middle and Top.
/// </summary>
public enum PositionType
{
    Bottom,
    Middle,
    Top
}
