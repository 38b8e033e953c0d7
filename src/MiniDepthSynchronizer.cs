/*
 * Each LateUpdate, after other scripts have moved the object, copies its y coordinate into z so
 * that depth follows vertical position.
 */
using UnityEngine;

[AddComponentMenu("Mini/Util/MiniDepthSynchronizer")]
public class MiniDepthSynchronizer : MonoBehaviour
{
    Vector3 tempVector = Vector3.zero;

    void LateUpdate()
    {
        if (transform.position.y != transform.position.z)
        {
            tempVector.x = transform.position.x;
            tempVector.y = transform.position.y;
            tempVector.z = tempVector.y;
            transform.position = tempVector;
        }
    }
}
