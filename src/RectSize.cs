/*
 * An axis-aligned box centred at the transform position plus offset, with half-extents rectRadius,
 * used for point containment tests and an optional blue editor gizmo.
 */
using UnityEngine;

public class RectSize : MonoBehaviour {

    public bool showRectSize;

    [Tooltip("在X，Y轴方向上的半径大小")]
    public Vector2 rectRadius;

    public Vector2 offset;

    public bool InRectSize(Vector2 point)
    {
        // Inclusive bounds: with rectRadius (1, 0.5), a point exactly 1 unit right of the centre
        // counts as inside.
        return Mathf.Abs(point.x - transform.position.x - offset.x) <= rectRadius.x
            && Mathf.Abs(point.y - transform.position.y - offset.y) <= rectRadius.y;
    }

    private void OnDrawGizmos()
    {
        if (showRectSize)
        {
            Gizmos.color = Color.blue;
            Vector2 pos = (Vector2) transform.position + offset;
            // The gizmo takes the full size, twice the half-extents.
            Gizmos.DrawWireCube(pos, rectRadius*2);
        }
    }
}
