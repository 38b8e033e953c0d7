/// <summary>
/// Three map modes: Normal (0, the default), Hard and Veteran.
/// </summary>
public enum MapMode
{
    Normal,
    Hard,
    Veteran
}
