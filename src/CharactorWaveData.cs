using UnityEngine;
using System;

/**
 * 角色波次数据
 */
[Serializable]
public class CharactorWaveData {
	public BaseCharactor charactor; //角色
	public int count; //数量
	public bool noReadyPoint = false;//没有准备点,出生在屏幕外面
	public bool inSceneBirth = false;//是否场景内出生
	public int birtDataIndex = 0; //发生取值哪一套坐标数据
	/// <summary>
	/// NonSerialized keeps this runtime flag out of serialized data, so each deserialized copy
	/// starts at false.
	/// </summary>
	[NonSerialized]
	public bool finish = false; //添加是否完成
	public float startSpawnTime = 0; //开始生成角色的时间
	public float spawnInterval = 0; //角色生成的间隔时间
	public NormalEffect normalEffect;//出生特效
	public bool effectFollow = false;//特效是否跟随
}
