/// <summary>
/// Effect positions: Bottom (0, the default), Middle or Top.
/// </summary>
public enum EffectPosType
{
    Bottom,
    Middle,
    Top
}
