/// <summary>
/// Stuff item carrying one property type and a value for it.
/// </summary>
public class ItemPosy : StuffItem
{
    public PropertyType property;
    public float value;
}
