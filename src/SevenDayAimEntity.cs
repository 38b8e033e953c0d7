using UnityEngine;

[System.Serializable]
public class SevenDayAimEntity {
	/// <summary>
	/// 1个客推，1个60级
	/// </summary>
	public int heroLevel;
	/// <summary>
	/// 客推1
	/// </summary>
	[Header("完成了的剧情关卡数")]
	public int mapCount;
	public int legendCount;
	/// <summary>
	/// 客推2，4个装备
	/// </summary>
	public int startCount;
	public int startItemCount;
}
