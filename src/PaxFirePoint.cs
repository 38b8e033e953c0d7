/*
 * Marks one box-shaped flame hit area around its transform, with sizeRect holding half-extents on
 * each axis, and draws that box as a red gizmo unless noShowSize is set.
 */
using UnityEngine;

public class PaxFirePoint : MonoBehaviour
{
    public bool noShowSize;
    public Vector2 sizeRect;

    public bool IsInCollision(Vector2 point)
    {
        return Mathf.Abs(transform.position.x - point.x) <= sizeRect.x && Mathf.Abs(transform.position.y - point.y) <= sizeRect.y;
    }

    private void OnDrawGizmos()
    {
        if (!noShowSize)
        {

            Gizmos.color = Color.red;
            Gizmos.DrawWireCube(transform.position, sizeRect * 2f);
        }
    }
}
