/// <summary>
/// Two alignment directions: VERTICAL (0, the default) and HORIZONTAL.
/// </summary>
public enum AlignType
{
    VERTICAL,
    HORIZONTAL
}
