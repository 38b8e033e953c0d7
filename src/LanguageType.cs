/// <summary>
/// Two language values; the first (0) has a Chinese identifier, then English.
/// </summary>
public enum LanguageType
{
    中文简体,
    English
}
