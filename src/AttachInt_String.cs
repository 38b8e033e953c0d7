using System;
#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;

public class AttackIntervalAttribute : PropertyAttribute
{
    public readonly float max;
    public AttackIntervalAttribute(float max)
    {
        this.max = max;
    }
}

public class AutoDirectionAttribute : PropertyAttribute
{
    public AutoDirectionAttribute()
    {
    }
}

public class AutoIconAttribute : PropertyAttribute
{
    public string iconBg;
    public AutoIconAttribute(string iconBg)
    {
        this.iconBg = iconBg;
    }
}

public class AutoNameAttribute : PropertyAttribute
{
    public AutoNameAttribute()
    {
    }
}

[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
public class ButtonAttribute : PropertyAttribute
{
    public readonly float width;
    public float height=50;
    public ButtonAttribute(float width)
    {
        this.width = width;
    }
}


//只读
public class ReadOnlyAttribute : PropertyAttribute
{
    public ReadOnlyAttribute()
    {

    }
}
