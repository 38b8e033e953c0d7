/*
 * Each frame eases this object 10% of the remaining way to the target's x and y, keeping its own
 * z.
 */
using UnityEngine;

public class FollowDemo : MonoBehaviour
{
    public Transform target;//跟随目标
    private void Update()
    {
        Vector3 tempPos = target.transform.position;
        tempPos.z = transform.position.z;
        transform.position = Vector3.Lerp(transform.position, tempPos, 0.1f);
    }
}
