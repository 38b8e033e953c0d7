/*
 * Each frame, copies the target's x and y, each multiplied by followScale, into this object's
 * position. A zero factor keeps this object's own coordinate on that axis, and z is always kept.
 */
using UnityEngine;

public class MiniFollow : MonoBehaviour
{

    public Transform target;
    public Vector3 followScale = Vector3.right;

    private Vector3 tempV;

    void Update()
    {
        tempV = target.position;
        if (followScale.x != 0)
        {
            tempV.x *= followScale.x;
        }
        else
        {
            tempV.x = transform.position.x;
        }

        if (followScale.y != 0)
        {
            tempV.y *= followScale.y;
        }
        else
        {
            tempV.y = transform.position.y;
        }

        tempV.z = transform.position.z;

        transform.position = tempV;
    }
}
