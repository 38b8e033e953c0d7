/// <summary>
/// Two fade directions: FadeOut (0, the default) and FadeIn.
/// </summary>
public enum MiniFadeType
{
    FadeOut,
    FadeIn
}
