/*
 * Serializable double-precision counterpart of Vector3 with implicit conversions both ways; going
 * back to Vector3 narrows each component to float.
 */
using UnityEngine;
[System.Serializable]
public class SimpleVector3
{

    public double x;
    public double y;
    public double z;

    public SimpleVector3()
    {
    }

    public SimpleVector3(double x, double y, double z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public SimpleVector3(Vector3 v3)
    {
        // Vector3 components are float, so these widen to double without loss.
        x = v3.x;
        y = v3.y;
        z = v3.z;
    }

    //TO VECTOR3
    public Vector3 ToVector3()
    {
        Vector3 v3 = new Vector3((float)x, (float)y, (float)z);
        return v3;
    }


    public static implicit operator SimpleVector3(Vector3 v)
    {
        return v.ToSimpleVector3();
    }

    public static implicit operator Vector3(SimpleVector3 v)
    {
        return v.ToVector3();
    }

}
