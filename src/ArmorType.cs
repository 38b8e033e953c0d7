/// <summary>
/// Two armor kinds: ClothArmor as 0 and PlateArmor as 1.
/// </summary>
public enum ArmorType
{
    ClothArmor,
    PlateArmor
}
