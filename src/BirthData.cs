/***
 * 角色出生和准备数据集合
 * 每一套出生和准备数据配置出生点尽量靠近，以防默认情况下界面放大到准备点会发生闪烁
 */
using System;
using UnityEngine;

/***
 * 角色出生和准备数据
 */
[Serializable]
public class BirthData
{
	public BirthOrReadyPos birthPoint; //出生点
	public BirthOrReadyPos readyPoint; //准备点
}

/**
 * 角色准备和出生点坐标数据
 */
public class BirthOrReadyPos : MonoBehaviour {
	[Tooltip("是否场景内出生点")]
	public bool inScenceBirth = false; //是否场景内出生点
	public Vector2 posSize = new Vector2(.5f,.5f); //显示点大小
	public Color color = Color.blue; //显示点颜色
	
	/// <summary>
	/// Unity calls this in the editor only. It draws a wire box of posSize at the point so birth
	/// and ready points show in the Scene view.
	/// </summary>
	private void OnDrawGizmos(){ //编辑器内会调用
		Gizmos.color = color;
		Gizmos.DrawWireCube(transform.position,posSize);
	}
}
