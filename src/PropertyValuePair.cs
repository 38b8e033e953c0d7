/*
 * Pairs one PropertyType with a float amount and can order pairs by property.
 */
using System;

[Serializable]
public class PropertyValuePair : BaseEntity
{
    public PropertyType property;
    public float value;

    public PropertyValuePair(PropertyType property, float value)
    {
        this.property = property;
        this.value = value;
    }

    public PropertyValuePair()
    {
    }

    public int num
    {
        get { return 1; }
    }

    /// <summary>
    /// Compares the enum's integer values, and equal properties also count as in front. A null
    /// other throws.
    /// </summary>
    public bool isFront(PropertyValuePair other)
    {
        int a = (int) property;
        int b = (int) other.property;
        return a <= b;
    }
}
