using UnityEngine;
using System;

public class IntroUtil{
}

[Serializable]
public class IntroductionEntity{
	/// <summary>
	/// 道具介绍.
	/// </summary>
	public bool item = false;
	/// <summary>
	/// 技能介绍.
	/// </summary>
	public bool skill = false;
	/// <summary>
	/// 专属技能介绍.
	/// </summary>
	public bool pskill = false;
	/// <summary>
	/// 宠物技能介绍
	/// </summary>
	public bool pet = false;
	/// <summary>
	/// 每日任务介绍.
	/// </summary>
	public bool dayTask = false;
	/// <summary>
	/// 每月签到介绍.
	/// </summary>
	public bool mSign = false;

	/// <summary>
	/// 没有新手礼包
	/// </summary>
	public bool noobGift = false;
	/// <summary>
	/// 没有有友会领取引导
	/// </summary>
	public bool fAGuid = false;
	/// <summary>
	/// 否有侯炼引导
	/// </summary>
	public bool furnaceGuid = false;
}
