/*
 * Runs a seven-day sign-in panel. Init works out the current day slot from the archive's last sign
 * time, last signed index and per-slot signs flags, then selects that day's button and title. Sign
 * grants that slot's reward once and records it. A missed day restarts at the first slot, and
 * signing the seventh slot wraps back to the first with all flags cleared. IsSigned re-runs Init,
 * so its answer follows the current clock.
 */
using System;
using UnityEngine;

public class USignManager : MonoBehaviour {
		public UnityEngine.UI.Text title;
		public ExpDrugItem smallDrugPre;
		public HeroSoul soul1;
		public HeroSoul soul2;
		public HeroSoul soul3;
		public ItemAddSlotGem addSlotGem;
		/// <summary>
		/// Titles for the seven slots, indexed by dayIndex.
		/// </summary>
		public string[] dayLabels = new string[] {
				"第一天",
				"第二天",
				"第三天",
				"第四天",
				"第五天",
				"第六天",
				"第七天"
		};
		public USignBaseBtt[] btts = new USignBaseBtt[7];
		
		/// <summary>
		/// Current slot, 0 to 6, set by Init and read by Sign and IsSigned.
		/// </summary>
		private int dayIndex;
		
		private void Awake () {
				Init ();
		}
		
		private void Init () {
				DateTime now = GlobalUtil.GetNowDateTime ();
				DateTime lastSignTime;
				if (GameManager.archive.otherData.signData.lastSignTime != null) {
						lastSignTime = DateTime.Parse (GameManager.archive.otherData.signData.lastSignTime);
				} else {
						// First run: the last sign counts as yesterday's midnight at the final
						// slot with no flags set, so the days == 1 branch below starts at slot 0.
						lastSignTime = new DateTime (now.Year, now.Month, now.Day, 0, 0, 0);
						lastSignTime = lastSignTime.AddDays (-1);
						GameManager.archive.otherData.signData.lastSignTime = GlobalUtil.FormateDateTime (lastSignTime);
						GameManager.archive.otherData.signData.lastSignIndex = 6;
						for (int i = 0; i < GameManager.archive.otherData.signData.signs.Length; i++) {
								GameManager.archive.otherData.signData.signs [i] = 0;
						}
				}
				TimeSpan timeSpan = now - lastSignTime;
				// Whole days since the last sign, which is stored as a midnight. Signing yesterday
				// with now at 15:00 gives 39 h, so 1 day; any time today gives 0.
				int days = (int)timeSpan.TotalDays;
				// More than one day means a day was missed: clear the flags and restart at slot 0.
				if (days > 1) {
						for (int i = 0; i < GameManager.archive.otherData.signData.signs.Length; i++) {
								GameManager.archive.otherData.signData.signs [i] = 0;
						}
						dayIndex = 0;
				} else if (days == 1) {
						// An unflagged last slot means that slot was never actually signed, so
						// start over at slot 0. Otherwise advance: index 2 signed yesterday gives
						// slot 3, and index 6 wraps to 0 and clears every flag for a new cycle.
						if (GameManager.archive.otherData.signData.signs [GameManager.archive.otherData.signData.lastSignIndex] == 0) {
								dayIndex = 0;
						} else {
								dayIndex = (GameManager.archive.otherData.signData.lastSignIndex + 1) % 7;
								if (dayIndex == 0) {
										for (int i = 0; i < GameManager.archive.otherData.signData.signs.Length; i++) {
												GameManager.archive.otherData.signData.signs [i] = 0;
										}
								}
						}
				} else {
						// Same day: stay on the last slot so IsSigned reports it as done.
						dayIndex = GameManager.archive.otherData.signData.lastSignIndex;
				}
				// Triggers the day's button as if clicked, with null event data.
				btts [dayIndex].OnPointerClick (null);
				title.text = dayLabels [dayIndex];
		}

		public void Show () {
				this.gameObject.SetActive (true);
		}

		public void Hide () {
				this.gameObject.SetActive (false);
				// 关闭签到界面时，去掉主界面的提示框
				MSignTopUIBtt.instance.HideLightBorder ();
		}
		
		/// <summary>
		/// Does nothing if the current slot is already flagged. The bag-full cases return before
		/// anything is recorded, so the slot stays open and can be tried again.
		/// </summary>
		public void Sign () {
				if (GameManager.archive.otherData.signData.signs [dayIndex] == 0) {
						switch (dayIndex) {
						case 0:
								GameManager.archive.AddGold (100000);	
								GameManager.archive.AddPowerBean (2);
								break;
						case 1:
								GameManager.archive.AddPowerBean (5);
								break;
						case 2:
								if (!GameManager.archive.bag.IsFull ()) {
										ItemEntity item = new ItemEntity ();
										item.itemName = smallDrugPre.itemName;
										item.newItem = true;
										item.SetCount (10);
										GameManager.archive.bag.AddItem (item);
								} else {
										FrameTip.instance.ShowMsg ("背包已满！", FrameTipIcon.Sad);
										return;
								}
								break;
						case 3:
								GameManager.archive.AddDiamond (500);
								break;
						case 4:
								if (GameManager.archive.bag.HasSpace (3)) {
										ItemEntity soulEntity1 = new ItemEntity ();
										soulEntity1.itemName = soul1.itemName;
										soulEntity1.newItem = true;
										soulEntity1.SetCount (2);
										GameManager.archive.bag.AddItem (soulEntity1);
									
										ItemEntity soulEntity2 = new ItemEntity ();
										soulEntity2.itemName = soul2.itemName;
										soulEntity2.newItem = true;
										soulEntity2.SetCount (2);
										GameManager.archive.bag.AddItem (soulEntity2);
									
										ItemEntity soulEntity3 = new ItemEntity ();
										soulEntity3.itemName = soul3.itemName;
										soulEntity3.newItem = true;
										soulEntity3.SetCount (2);
										GameManager.archive.bag.AddItem (soulEntity3);
								} else {
										FrameTip.instance.ShowMsg ("至少需要3格空余背包！", FrameTipIcon.Sad);
										return;
								}
								break;
						case 5:
								if (GameManager.archive.bag.HasSpace (1)) {
										ItemEntity item = new ItemEntity ();
										item.itemName = addSlotGem.itemName;
										item.newItem = true;
										item.SetCount (1);
										GameManager.archive.bag.AddItem (item);
								} else {
										FrameTip.instance.ShowMsg ("背包已满！", FrameTipIcon.Sad);
										return;
								}
								break;
						case 6:
								GameManager.archive.AddDiamond (1200);
								break;
						}
						// 签到
						DateTime now = GlobalUtil.GetNowDateTime ();
						// Stores today's midnight rather than the current time, so the subtraction
						// in Init counts whole calendar days.
						DateTime lastSignTime = new DateTime (now.Year, now.Month, now.Day, 0, 0, 0);
						GameManager.archive.otherData.signData.lastSignTime = GlobalUtil.FormateDateTime (lastSignTime);	
						GameManager.archive.otherData.signData.lastSignIndex = dayIndex;
						GameManager.archive.otherData.signData.signs [dayIndex] = 1;
		
						FrameTip.instance.ShowMsg ("签到成功！", FrameTipIcon.Happy);
				}
		}
		
		/// <summary>
		/// 今天是否签过到了
		/// </summary>
		public bool IsSigned () {
				// Because Init runs first, each call also re-triggers the day button and resets
				// the title.
				Init ();
				return GameManager.archive.otherData.signData.signs [dayIndex] == 1;
		}
}
