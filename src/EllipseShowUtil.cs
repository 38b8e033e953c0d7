/*
 * When debug is on, draws gizmo spheres in the Scene view along an ellipse of xRadius by yRadius,
 * centred on this object's position plus offSet.
 */
using UnityEngine;

/// <summary> 
/// 椭圆描绘工具
/// 用于描绘物体运动轨迹或范围
/// </summary> 
    
public class EllipseShowUtil : MonoBehaviour
{
    public bool debug = false;       // 是否描绘

    public float xRadius = 0;        // 椭圆x轴半径
    public float yRadius = 0;        // 椭圆y轴半径
    public Color color = Color.red;  // 描绘颜色
    public Vector3 offSet;
    public float drawXInterval = 0.01f;
    public float pointRadius = 0.005f;

	void OnDrawGizmos()
	{
		Gizmos.color = color;
		if (debug && drawXInterval > 0)
		{
			int drawPoints = (int)(xRadius / drawXInterval);
			for (int i = 0; i < drawPoints; i++)
			{
				Draw(i * drawXInterval);
			}
		}
	}

	void Draw(float x)
	{
		// y = yRadius * sqrt(1 - x²/xRadius²), mirrored into four quadrants with z equal to y;
		// e.g. xRadius 2, yRadius 1 and x 1 give y ≈ 0.87.
		float ellipiseY = Mathf.Sqrt((1.0f - x * x / (xRadius * xRadius)) * yRadius * yRadius);
		Gizmos.DrawSphere(new Vector3(x, ellipiseY, ellipiseY) + transform.position + offSet, pointRadius);
		Gizmos.DrawSphere(new Vector3(-x, ellipiseY, ellipiseY) + transform.position + offSet, pointRadius);
		Gizmos.DrawSphere(new Vector3(x, -ellipiseY, -ellipiseY) + transform.position + offSet, pointRadius);
		Gizmos.DrawSphere(new Vector3(-x, -ellipiseY, -ellipiseY) + transform.position + offSet, pointRadius);
	}
}
