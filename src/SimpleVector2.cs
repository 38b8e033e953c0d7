/*
 * Double-precision, serializable copy of a Vector2 that converts implicitly in both directions;
 * ToVector2 casts each component to float, so any extra precision is lost on the way back.
 */
using UnityEngine;
[System.Serializable]
public class SimpleVector2
{

    public double x;
    public double y;

    public SimpleVector2()
    {
    }

    public SimpleVector2(double x, double y)
    {
        this.x = x;
        this.y = y;
    }

    public SimpleVector2(Vector2 v2)
    {
        x = v2.x;
        y = v2.y;
    }

    //TO VECTOR2
    public Vector2 ToVector2()
    {
        Vector2 v2 = new Vector2((float)x, (float)y);
        return v2;
    }

    public static implicit operator SimpleVector2(Vector2 v)
    {
        return v.ToSimpleVector2();
    }

    public static implicit operator Vector2(SimpleVector2 v)
    {
        // Converting a null SimpleVector2 throws NullReferenceException.
        return v.ToVector2();
    }

}
