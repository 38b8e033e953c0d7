/*
 * Extension methods that wrap Unity Vector2 and Vector3 values into SimpleVector2 and
 * SimpleVector3 through their constructors.
 */
using UnityEngine;

public static class VectorExtention
{
    public static SimpleVector2 ToSimpleVector2(this Vector2 v)
    {
        return new SimpleVector2(v);
    }

    public static SimpleVector3 ToSimpleVector3(this Vector3 v)
    {
        return new SimpleVector3(v);
    }
}
