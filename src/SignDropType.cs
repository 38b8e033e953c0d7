/// <summary>
/// Three drop kinds: Gold (0), Diamond and PowerBean.
/// </summary>
public enum SignDropType
{
    Gold,
    Diamond,
    PowerBean
}
