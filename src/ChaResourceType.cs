/// <summary>
/// Three character sources: Friend (0), Hero and Enemy.
/// </summary>
public enum ChaResourceType
{
    Friend,
    Hero,
    Enemy
}
