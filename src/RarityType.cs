/// <summary>
/// Five rarities, from Common (0) through Legend (4).
/// </summary>
public enum RarityType
{
    Common,
    Fine,
    Great,
    Epic,
    Legend
}
