/// <summary>
/// Four server states, from Idle (0) through Full (3).
/// </summary>
public enum ServerStatusType
{
    Idle,
    Normal,
    Crowd,
    Full
}
