/*
 * Runs the seven-day event. The start day is kept in the save, and the number of whole days since
 * then gives today's index, 0 to 6. For a chosen day it fills aimShow from aims, fills rewardPanel
 * from gifts, and labels the collect button from a per-day status array in the save. IsOver and
 * Refresh set _dayIndex, and Collect, the button label and the parameterless aim checks all read
 * it, so one of those two must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class MainUI7DayPanel : MonoBehaviour {
	/// <summary>
	/// 显示当前第几天
	/// </summary>
	public Text dayShowText;
	/// <summary>
	/// 显示7天的倒计时的文本
	/// </summary>
	public Text timeShowText;
	/// <summary>
	/// 领取按钮上的文本
	/// </summary>
	public Text collectBttText;
	public GameObject collectBtt;

	public GameObject root;

	public MainUIDayAimShow aimShow;
	public MainUIDayRewardPanel rewardPanel;

	public string diamondTip = "+钻石${param}";
	public string heroTip = "英雄${param}";
	public string itemTip = "物品${param}";
	public string dayShowTip = "第${param}天";

	public string finishBttTip = "领取";
	public string unFinishBttTip = "未完成";
	public string hasCollectBttTip = "已领取";

	/// <summary>
	/// 显示不同天的按钮，用于标示选择了那一天的信息
	/// </summary>
	public MainUI7DayBtt[] dayBtts = new MainUI7DayBtt[7];

	/// <summary>
	/// 设置每天的要求
	/// </summary>
	public SevenDayAimEntity[] aims = new SevenDayAimEntity[7];
	/// <summary>
	/// 设置每天的将要获得的奖励
	/// </summary>
	public SevenDayGiftEntity[] gifts = new SevenDayGiftEntity[7];

	/// <summary>
	/// Today's zero-based day index, recomputed by IsOver and by Refresh; after IsOver it can be
	/// above 6.
	/// </summary>
	private int _dayIndex;

	private static MainUI7DayPanel _instance;
	public static MainUI7DayPanel instance {
		get {
			return _instance;
		}
	}

	public bool isShow {
		get {
			return root.activeSelf;
		}
	}

	void Awake () {
		_instance = this;
	}

	void Start () {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			this.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Repairs missing save data first: a missing start time becomes midnight today, and a missing
	/// or wrongly sized status array becomes seven zeros. Returns true from the eighth day on, and
	/// also on the eighth day itself when the last day's aims are not met.
	/// </summary>
	public bool IsOver () {
		DateTime now = GlobalUtil.GetNowDateTime();
		if (GameManager.archive.otherData.signData.sevenDayBeginTime == null) {
			DateTime d = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
			GameManager.archive.otherData.signData.sevenDayBeginTime = GlobalUtil.FormateDateTime(d);
		}
		if (GameManager.archive.otherData.signData.sevenDayStatus == null || GameManager.archive.otherData.signData.sevenDayStatus.Length != 7) {
			GameManager.archive.otherData.signData.sevenDayStatus = new int[7];
		}

		DateTime b = GlobalUtil.ParsTime(GameManager.archive.otherData.signData.sevenDayBeginTime);
		TimeSpan ts = now - b;
		// The cast drops the fraction, so 3 days 5 hours after the start gives 3. With the
		// midnight start written above, a new index begins at each midnight.
		_dayIndex = (int)ts.TotalDays;

		_dayIndex = _dayIndex < 0? 0 : _dayIndex;

		//如果是第7天，需判断是不是完成
		if (_dayIndex == 7) {
			//看第七天是不是完成
			if (HasFinish(6)) {
				// On index 7 the last day's status is settled: 1 when all four aims of index 6 are
				// met, 3 otherwise.
				GameManager.archive.otherData.signData.sevenDayStatus[6] = 1;
				return false;
			}
			else {
				GameManager.archive.otherData.signData.sevenDayStatus[6] = 3;
				return true;
			}
		}
		else if (_dayIndex > 7) {
			return true;
		}
		return false;
	}
	
	public void Show (bool value) {
		root.SetActive(value);
		if (value) {
			this.Refresh();
		}
		else {
			MainUI7DayTopBtt.instance.HideLightBorder();
		}
	}

	/// <summary>
	/// 领取当天的礼物
	/// </summary>
	public void Collect () {
		// Only status 1 can be collected. RefreshCollectBttLabel writes 1 once the aims are met,
		// and GetGift moves it to 2, so the relabel then shows hasCollectBttTip.
		if (GameManager.archive.otherData.signData.sevenDayStatus[_dayIndex] == 1) {
			GetGift(_dayIndex);
			RefreshCollectBttLabel(_dayIndex);
		}
	}

	/// <summary>
	/// The button shows only for today's index and is hidden for other days. Status 0 becomes 1 in
	/// the save the first time the aims check passes, and any value other than 0 or 1 shows
	/// hasCollectBttTip.
	/// </summary>
	private void RefreshCollectBttLabel (int index) {
		if (index == _dayIndex) {
			collectBtt.SetActive(true);
			if (GameManager.archive.otherData.signData.sevenDayStatus[index] == 0) {
				if (this.HasFinish(index)) {
					GameManager.archive.otherData.signData.sevenDayStatus[index] = 1;
					collectBttText.text = finishBttTip;
				}
				else {
					collectBttText.text = unFinishBttTip;
				}
			}
			else if (GameManager.archive.otherData.signData.sevenDayStatus[index] == 1) {
				collectBttText.text = finishBttTip;
			}
			else {
				collectBttText.text = hasCollectBttTip;
			}
		}
		else {
			collectBtt.SetActive(false);
		}
	}

	/// <summary>
	/// Grants each part of the gift that is set: diamonds above zero, a hero when heroName is not
	/// blank, and an item when itemPre is set. It then shows one message with the parts joined by
	/// commas.
	/// </summary>
	private void GetGift (int index) {
		Debug.Log("getGift:" + index);
		// The status is written before anything is granted, so a second Collect on the same day is
		// refused.
		GameManager.archive.otherData.signData.sevenDayStatus[index] = 2;
		SevenDayGiftEntity gift = gifts[index];
		List<string> tipL = new List<string>();
		//钻石礼包
		if (gifts[index].diamond > 0) {
			GameManager.archive.AddDiamond(gift.diamond);
			string info = diamondTip.Replace("${param}", gift.diamond + string.Empty);
			tipL.Add(info);
		}
		//英雄
		if (gifts[index].heroName != null && gifts[index].heroName.Trim() != string.Empty) {
			BaseCharactor hera = HeroResourceManager.GetHero(gift.heroName);
			HeroEntity myHero = GameManager.archive.GetHero(gift.heroName);
			// A hero already in the save is only unlocked. Otherwise a level-1 hero is added only
			// when the resource exists and its hero flag is set, but the tip is added in either
			// case.
			if (myHero != null) {
				myHero.locked = false;
			}
			else if (hera != null && hera.hero) {
				myHero = new HeroEntity(hera);
				myHero.level = 1;
				myHero.locked = false;
				GameManager.archive.AddHero(myHero);
			}
			string info = heroTip.Replace("${param}", hera != null ? hera.GetAlias() : gift.heroName);
			tipL.Add(info);
		}
		//装备
		if (gifts[index].itemPre != null) {
			ItemEntity item = new ItemEntity(gifts[index].itemPre);
			item.newItem = true;
			string info = itemTip.Replace("${param}", item.GetAlias());
			tipL.Add(info);
			GameManager.archive.bag.AddItem(item);
		}

		//UI提示
		string finalTip = "获取第 <color=#ff0000>"+(index+1).ToString()+ "</color> 日奖励!\n" + string.Join(",", tipL.ToArray());
		FrameTip.instance.ShowMsg(finalTip, FrameTipIcon.Happy, 2.2f);
	}

	/// <summary>
	/// 判断是不是达成要求
	/// </summary>
	/// <returns><c>true</c>, if finish was haded, <c>false</c> otherwise.</returns>
	private bool HasFinish (int index) {
		return HasFinishHeroAim(index) && HasFinishMapAim(index)
			&& HasFinishLegendAim(index) && HasFinishStartItemAim(index);
	}

	public void ShowDayAimAndReward (int index) {
		RefreshCollectBttLabel(index);
		ShowTip(index);
	}

	/// <summary>
	/// 刷新数据
	/// </summary>
	private void Refresh () {
		// Unlike IsOver, this does not repair the status array. Past index 6 it turns this
		// GameObject off instead of showing a day.
		DateTime now = GlobalUtil.GetNowDateTime();
		if (GameManager.archive.otherData.signData.sevenDayBeginTime == null) {
			DateTime d = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
			GameManager.archive.otherData.signData.sevenDayBeginTime = GlobalUtil.FormateDateTime(d);
		}
		DateTime b = GlobalUtil.ParsTime(GameManager.archive.otherData.signData.sevenDayBeginTime);
		TimeSpan ts = now - b;
		_dayIndex = (int)ts.TotalDays;
		//不可能到这里，防止意外情况
		_dayIndex = _dayIndex < 0? 0 : _dayIndex;
		if (_dayIndex > 6) {
			base.gameObject.SetActive(false);
			return;
		}

		//显示今天的奖品和条件和领取按钮
		dayBtts[_dayIndex].Select(true);
		RefreshCollectBttLabel (_dayIndex);
		this.ShowTip (_dayIndex);
	}

	private void ShowTip (int index) {
		aimShow.SetValue(aims[index], index);
		rewardPanel.Show(gifts[index]);

		string tip = dayShowTip.Replace("${param}", (_dayIndex + 1) + string.Empty);
		dayShowText.text = tip;
	}

	/**
	 * 检查条件是不是达到
	 */
	public bool HasFinishHeroAim (int index) {
		// The aim is met as soon as any non-null hero reaches heroLevel; with no heroes it is
		// false even when heroLevel is 0.
		for (int i = 0; i < GameManager.archive.heros.Count; i ++) {
			if (GameManager.archive.heros[i] != null && GameManager.archive.heros[i].level >= aims[index].heroLevel) {
				return true;
			}
		}
		return false;
	}

	public bool HasFinishMapAim (int index) {
		return GameManager.archive.GetCosFinishedMapCount() >= aims[index].mapCount;
	}

	public bool HasFinishLegendAim (int index) {
		// A legendCount of 0 means there is no requirement; otherwise the lgCount in the sign data
		// must reach it.
		if (aims[index].legendCount == 0) {
			return true;
		}
		return GameManager.archive.otherData.signData.lgCount >= aims[index].legendCount;
	}

	/// <summary>
	/// 判断是不是完成了为英雄穿上几件几星的传说装备
	/// </summary>
	/// <returns><c>true</c>, if finish was hased, <c>false</c> otherwise.</returns>
	public bool HasFinishStartItemAim (int index) {
		// Counts worn Legend items with at least startCount stars across all heroes and stops once
		// startItemCount is reached. With startCount 3 and startItemCount 4, items of 3, 5 and 2
		// stars count 2, so the aim is not met. A startCount of 0 or less counts as met.
		if (aims[index].startCount > 0) {
			int currentCount = 0;
			for (int i = 0; i < GameManager.archive.heros.Count; i ++) {
				if (GameManager.archive.heros[i] != null) {
					for (int j = 0; j < GameManager.archive.heros[i].items.Count; j ++) {
						if (GameManager.archive.heros[i].items[j] != null 
							&& GameManager.archive.heros[i].items[j].GetRarity() == RarityType.Legend 
							&& GameManager.archive.heros[i].items[j].starCount >= aims[index].startCount) {
							currentCount ++;
							if (currentCount >= aims[index].startItemCount) {
								break;
							}
						}
					}
				}
				if (currentCount >= aims[index].startItemCount) {
					break;
				}
			}

			if (currentCount >= aims[index].startItemCount) {
				return true;
			}
			return false;
		}
		return true;
	}


	public bool HasFinishHeroAim () {
		// These use today's index, so they hold only after IsOver or Refresh has set it.
		return this.HasFinishHeroAim(_dayIndex);
	}

	public bool HasFinishMapAim () {
		return this.HasFinishMapAim(_dayIndex);
	}

	public bool HasFinishLegendAim () {
		return this.HasFinishLegendAim (_dayIndex);
	}

	public bool HasFinishStartItemAim () {
		return this.HasFinishStartItemAim(_dayIndex);
	}
}
