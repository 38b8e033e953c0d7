/// <summary>
/// Three tip icons: Happy (0), Sad and Embarrassed.
/// </summary>
public enum FrameTipIcon
{
    Happy,
    Sad,
    Embarrassed
}
