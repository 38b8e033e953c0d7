/// <summary>
/// Four map kinds: LevelMap (0), then three FB kinds.
/// </summary>
public enum MapType
{
    LevelMap,
    NormalFB,
    BOSSFB,
    ForEverFB
}
