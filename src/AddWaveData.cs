/***
 * 添加波次数据对象
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Serialized so the character list can be edited in the Inspector as part of the owning object.
/// </summary>
[Serializable]
public class AddWaveData
{
	public List<ChaAddWaveData> chas=new List<ChaAddWaveData>();//角色配置数据集合
}

/***
 * 角色添加波次数据
 */
[Serializable]
public class ChaAddWaveData
{
	public BaseCharactor charactor;//角色预设
	public CampType camp;//角色阵营
	public int count;//生成角色数量
	public float startSpawnTime;//开始生成角色的时间
	public float spawnInterval;//角色生成的间隔时间
}
