/*
 * Keeps an int twice: once as given, and once XORed with a random key chosen per instance. Every
 * read goes through GetValue, which raises the shared OnValueCheatEvent when the two copies
 * disagree. Every write goes through SetValue, so the conversions and operators all pass through
 * that check.
 */
using System;
using UnityEngine;

[System.Serializable]
public class DInt
{
    private int _orgValue;

    private int _showValue;
    public static Action OnValueCheatEvent;

    public DInt() : this(0)
    {
    }
    private int KEY = 118697453;
    public DInt(int value)
    {
        // This replaces the field initializer's KEY. Next excludes its upper bound, so the key
        // never equals int.MaxValue.
        KEY = new System.Random().Next(118697452, int.MaxValue);
        _showValue = value;
        _orgValue = value ^ KEY;
    }

    public int GetValue()
    {
        // For example, with key 5 and value 3, the stored copy is 6. Since 6 ^ 5 = 3 matches, no
        // event fires.
        if (OnValueCheatEvent != null && (_orgValue ^ KEY) != _showValue)
        {
            OnValueCheatEvent();
        }
        return _orgValue ^ KEY;
    }

    public void SetValue(int value)
    {
        _showValue = value;
        _orgValue = value ^ KEY;
    }

    public override string ToString()
    {
        return GetValue() + string.Empty;
    }

    public static implicit operator DInt(int value)
    {
        return new DInt(value);
    }

    public static implicit operator int(DInt dInit)
    {
        return dInit.GetValue();
    }

    public static int operator +(DInt dInit, int value)
    {
        return dInit.GetValue() + value;
    }

    public static DInt operator --(DInt dInit)
    {
        // This changes the same instance in place and returns it, so every reference to this DInt
        // sees the new value.
        dInit.SetValue(dInit.GetValue() - 1);
        return dInit;
    }

    public static DInt operator ++(DInt dInit)
    {
        dInit.SetValue(dInit.GetValue() + 1);
        return dInit;
    }

    public static int operator -(DInt dInit, int value)
    {
        return dInit.GetValue() - value;
    }
}
