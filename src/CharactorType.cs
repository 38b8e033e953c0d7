/// <summary>
/// Three character kinds: Strength (0), Agility and Intelligence.
/// </summary>
public enum CharactorType
{
    Strength,
    Agility,
    Intelligence
}
