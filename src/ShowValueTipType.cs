/// <summary>
/// Two directions for a value tip: To (0) and From.
/// </summary>
public enum ShowValueTipType
{
    To,
    From
}
