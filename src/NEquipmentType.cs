/// <summary>
/// Enum with no named members; its default is a plain 0.
/// </summary>
public enum NEquipmentType
{
}
