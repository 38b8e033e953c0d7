/// <summary>
/// Three camps: Alliance (0, the default), Tribe and Neutral.
/// </summary>
public enum CampType
{
    Alliance,
    Tribe,
    Neutral
}
