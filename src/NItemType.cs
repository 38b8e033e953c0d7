/// <summary>
/// One named member, Equipment, which is also the default 0.
/// </summary>
public enum NItemType
{
    Equipment
}
