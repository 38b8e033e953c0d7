/*
 * Spawns and tracks the map's sign-in drops: gold, diamond and power-bean drops that persist
 * between sessions, a stamina drop fed by elapsed time, and one item drop per day. Init gathers
 * valid heroes, sums the three drop weights and loads the saved drop-type names, then starts
 * DoInit. DoInit places the item drop, the stamina drop, the restored drops and the newly earned
 * ones, retrying a frame later whenever a random spot is rejected. Pickup callbacks credit the
 * archive, and SaveArchive rewrites the saved names from the live drops and stamps today's refresh
 * time.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using Syrivel.plugins;

/// <summary>
/// Serializable record of one drop by type; the second constructor copies only the type from a
/// placed drop.
/// </summary>
[System.Serializable]
public class SignDropEntity {
		public SignDropType type;
	
		public SignDropEntity () {
		}

		public SignDropEntity (BaseSignDrop signDrop) {
				this.type = signDrop.type;
		}
}

/// <summary>
/// Serializable wrapper around a list of drop records.
/// </summary>
[System.Serializable]
public class SignDropListEntity {
		public List<SignDropEntity> list = new List<SignDropEntity> ();
	
		public SignDropListEntity () {
		}
}

// 地图上的签到
public class SignGameManager : MonoBehaviour {
		/// <summary>
		/// Cap on live resource drops; CalculateNewCount only fills up to this number.
		/// </summary>
		[Tooltip ("场景中最大掉落数")]
		public int maxCount = 15;
		public int countPerDay = 3;
		/// <summary>
		/// Hour that SaveArchive uses when it stamps today's refresh time.
		/// </summary>
		[Tooltip ("刷新时刻，默认为0时")]
		public int refreshTimeOfHour = 0;
	
		/// <summary>
		/// Stamina granted for each full phyPowerDropInterval seconds that have passed.
		/// </summary>
		public int phyPowerCountEveryTime = 5;
		public int phyPowerDropInterval = 720;// 12分钟
	
		public BaseSignDrop goldDropPre;
		public BaseSignDrop diamondDropPre;
		public BaseSignDrop powerBeanDropPre;
		public PhyPowerSignDrop phyPowerSignDropPre;
		
		public ItemSignDrop itemSignDrop;
	
		public Vector3 showTipoffSet;
		
		/// <summary>
		/// Live resource drops in the scene. OnPickUp removes entries and SaveArchive saves the
		/// rest by type name.
		/// </summary>
		private List<BaseSignDrop> _dropInstanceList = new List<BaseSignDrop> ();
		/// <summary>
		/// Saved drop-type names; after Init it may be the archive's own list object.
		/// </summary>
		private List<string> _dropList;
		/// <summary>
		/// Characters that were valid when Init ran; every spawn spot too close to one of them is
		/// rejected.
		/// </summary>
		private List<BaseCharactor> _heros = new List<BaseCharactor> ();
		/// <summary>
		/// Added to in Init and used as the roll range in RandomCreate.
		/// </summary>
		private float totalWeight;
		private BaseCharactor temp;
	
		/// <summary>
		/// The amount is a random value between the prefab's min and max, multiplied by skullMul
		/// and by GlobalUtil.GetTotalPSkillPoints, truncated to int and raised to at least 1. The
		/// drop is removed from the live list first, so SaveArchive no longer saves it.
		/// </summary>
		private void OnPickUp (BaseSignDrop drop) {
				_dropInstanceList.Remove (drop);
				int count = (int)(UnityEngine.Random.Range (drop.minCount, drop.maxCount) * drop.skullMul * GlobalUtil.GetTotalPSkillPoints ());
				if (count < 1) {
						count = 1;
				}
				if (drop.type == SignDropType.Gold) {
						GameManager.archive.AddGold (count);
						ArtTextTipUtil.instance.ShowGold (drop.transform.position + showTipoffSet, count);
				} else if (drop.type == SignDropType.Diamond) {
						GameManager.archive.AddDiamond (count);
						ArtTextTipUtil.instance.ShowDiamond (drop.transform.position + showTipoffSet, count);
				} else {
						// Any type other than Gold or Diamond lands here and is credited as power
						// beans.
						GameManager.archive.AddPowerBean (count);
						ArtTextTipUtil.instance.ShowPowerBean (drop.transform.position + showTipoffSet, count);
				}
				SaveArchive ();
		}

		/// <summary>
		/// Must run before DoInit spawns anything, because it fills _heros for the placement checks
		/// and totalWeight for RandomCreate.
		/// </summary>
		public void Init () {
				for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++) {
						temp = GameScriptManager.instance.allChasList [i];
						if (CharactorUtil.IsValid (temp)) {
								_heros.Add (temp);
						}
				}

				totalWeight += goldDropPre.weight;
				totalWeight += diamondDropPre.weight;
				totalWeight += powerBeanDropPre.weight;
			
				// When the archive already holds a list, _dropList refers to that same object, so
				// SaveArchive's Clear and Add change the archive's list directly.
				if (GameManager.archive.otherData.signData.dropList != null) {
						_dropList = GameManager.archive.otherData.signData.dropList;
				} else {
						_dropList = new List<string> ();
				}
				this.StartCoroutine ("DoInit");
		}

		/// <summary>
		/// Order matters: the item drop starts first, then the stamina drop, then the saved drops
		/// are restored, then new ones are added, and the state is saved last. Each placement that
		/// fails is retried on the next frame.
		/// </summary>
		private IEnumerator DoInit () {
				this.DoItemDropSign ();
				yield return new WaitForEndOfFrame ();
			
				int phyPowerCount = CalPhyPowerCount ();
				if (phyPowerCount > 0) {
						// A random spot can be unwalkable or too close to a hero, so this retries
						// once per frame until a drop is placed.
						while (CreatePhyPowerDrop (phyPowerCount) == null) {
								yield return new WaitForEndOfFrame ();
						}
				}

				// Iterates a copy because the catch branch removes entries from _dropList.
				List<string> savedDrops = new List<string> (_dropList);
				for (int i = savedDrops.Count - 1; i >= 0; i--) {
						while (true) {
								try {
										// Enum.Parse throws on a name that is not a SignDropType
										// member. That entry is removed and the loop moves on
										// instead of retrying it.
										if (CreateByType ((SignDropType)Enum.Parse (typeof(SignDropType), savedDrops [i])) != null) {
												break;
										}
								} catch {
										if (i >= 0 && i < savedDrops.Count) {
												_dropList.Remove (savedDrops [i]);
										}
										break;
								}
								yield return new WaitForEndOfFrame ();
						}
				}

				// Drops earned since the last refresh. Only successful spawns count, so the loop
				// runs until newCount drops exist.
				int newCount = CalculateNewCount ();
				int count = 0;
				while (count < newCount) {
						BaseSignDrop drop = RandomCreate ();
						if (drop != null) {
								_dropList.Add (drop.type.ToString ());
								count++;
						}
						yield return new WaitForEndOfFrame ();
					
				}
				// Replaces the names gathered above with those of all live instances, restored and
				// new together.
				SaveArchive ();
		}
		
		/// <summary>
		/// refreshTime is always stamped as today at refreshTimeOfHour, whatever the current time;
		/// for example, hour 0 gives today's midnight. _dropList is then rebuilt from the non-null
		/// live drops and stored in the archive.
		/// </summary>
		private void SaveArchive () {
				DateTime now = GlobalUtil.GetNowDateTime ();
				DateTime refreshTime = new DateTime (now.Year, now.Month, now.Day,refreshTimeOfHour, 0, 0);
				GameManager.archive.otherData.signData.refreshTime = GlobalUtil.FormateDateTime (refreshTime);
				_dropList.Clear ();
				for (int i = 0; i < _dropInstanceList.Count; i++) {
						if (_dropInstanceList [i] != null) {
								_dropList.Add (_dropInstanceList [i].type.ToString ());
						}
				}
				GameManager.archive.otherData.signData.dropList = _dropList;
		}
		
		/// <summary>
		/// 随机生成掉落
		/// </summary>
		private BaseSignDrop RandomCreate () {
				// Weighted roll: with weights 5, 1 and 4 (total 10), a roll of 5.5 is not below 5
				// but is below 6, so Diamond is chosen.
				SignDropType type = SignDropType.Gold;
				float rint = UnityEngine.Random.Range (0, totalWeight);
				if (rint < goldDropPre.weight) {
						type = SignDropType.Gold;
				} else if (rint < (goldDropPre.weight + diamondDropPre.weight)) {
						type = SignDropType.Diamond;
				} else {
						type = SignDropType.PowerBean;
				}
				return CreateByType (type);
		}
		
		/// <summary>
		/// 刷出来体力掉落
		/// </summary>
		private PhyPowerSignDrop CreatePhyPowerDrop (int count) {
				// Random screen point that keeps a margin of 200 pixels from the left and right
				// edges and 150 from the top and bottom. It is converted to world space, and the
				// grid node there must be walkable.
				int x = UnityEngine.Random.Range (200, Screen.width - 200);
				int y = UnityEngine.Random.Range (150, Screen.height - 150);
				Vector2 pos = UnityEngine.Camera.main.ScreenToWorldPoint (new Vector2 (x, y));
				GridNode node = MapGridFactory.instance.GetNode (pos);
				if (node.walkable) {
						bool result = true;
						for (int i = 0; i < _heros.Count; i++) {
								float disx = _heros [i].transform.position.x - pos.x;
								float disy = _heros [i].transform.position.y - pos.y;
								// A hero within 1 unit horizontally or within 0.8 vertically
								// rejects the spot. Either axis alone is enough, so whole
								// horizontal and vertical bands through each hero are excluded,
								// not just a box around it.
								if (Mathf.Abs (disx) < 1 || Mathf.Abs (disy) < 0.8f) {
										result = false;
										break;
								}
						}
						if (!result) {
								return null;
						}
						PhyPowerSignDrop sDrop = (PhyPowerSignDrop)Instantiate (phyPowerSignDropPre);
						sDrop.count = count;
						// Stamina is credited through OnPickUpPhyPower. This drop is not added to
						// _dropInstanceList, so SaveArchive never records it.
						sDrop.OnPickUpEvent += OnPickUpPhyPower;
						sDrop.Show ();
						// z copies y, which ties depth to vertical position.
						sDrop.transform.position = new Vector3 (pos.x, pos.y, pos.y);
						return sDrop;
				}
				return null;
		}

		/// <summary>
		/// Uses the same placement rules as CreatePhyPowerDrop and returns null on a rejected spot,
		/// so callers can retry.
		/// </summary>
		private BaseSignDrop CreateByType (SignDropType dropType) {
				int x = UnityEngine.Random.Range (200, Screen.width - 200);
				int y = UnityEngine.Random.Range (150, Screen.height - 150);
				Vector2 pos = UnityEngine.Camera.main.ScreenToWorldPoint (new Vector2 (x, y));
				GridNode node = MapGridFactory.instance.GetNode (pos);
				if (node.walkable) {
						bool result = true;
						for (int i = 0; i < _heros.Count; i++) {
								float disx = _heros [i].transform.position.x - pos.x;
								float disy = _heros [i].transform.position.y - pos.y;
								if (Mathf.Abs (disx) < 1 || Mathf.Abs (disy) < 0.8f) {
										result = false;
										break;
								}
						}
						if (!result) {
								return null;
						}
						BaseSignDrop pre = null;
						if (dropType == SignDropType.Gold) {
								pre = goldDropPre;
						} else if (dropType == SignDropType.Diamond) {
								pre = diamondDropPre;
						} else if (dropType == SignDropType.PowerBean) {
								pre = powerBeanDropPre;
						}
					
						return Create (pos, pre);
				}
				return null;
		}

		/// <summary>
		/// Registers OnPickUp and adds the instance to _dropInstanceList, which CalculateNewCount
		/// and SaveArchive read.
		/// </summary>
		private BaseSignDrop Create (Vector2 pos, BaseSignDrop dropPre) {
				BaseSignDrop sDrop = (BaseSignDrop)Instantiate (dropPre);
				sDrop.OnPickUpEvent += OnPickUp;
				sDrop.Show ();
				sDrop.transform.position = new Vector3 (pos.x, pos.y, pos.y);

				_dropInstanceList.Add (sDrop);
				return sDrop;
		}

		/// <summary>
		/// 上次刷新时间与当前时间的日期之差所产生的新加掉落数量
		/// </summary>
		public int CalculateNewCount () {
				// At the cap already, so nothing new is added.
				if (_dropInstanceList.Count >= maxCount) {
						return 0;
				}
			
				DateTime lastRefreshTime;
				if (GameManager.archive.otherData.signData.refreshTime != null) {
						lastRefreshTime = DateTime.Parse (GameManager.archive.otherData.signData.refreshTime);
				} else {
						lastRefreshTime = GlobalUtil.GetNowDateTime ();
						lastRefreshTime = lastRefreshTime.AddDays (-1);
				}
			
				DateTime now = GlobalUtil.GetNowDateTime ();
				TimeSpan timeSpan = now - lastRefreshTime;
				// Whole days, truncated: a refresh two days ago at midnight with now at 10:00
				// gives 2.4, so 2 days; with countPerDay 3 that is 6 drops, limited to the room
				// left under maxCount.
				int days = (int)timeSpan.TotalDays;
				if (days > 0) {
						int count = days * countPerDay;
						int other = maxCount - _dropInstanceList.Count;
						count = count > other ? other : count;
						return count;
				}
				return 0;
		}

		/// <summary>
		/// Returns the stamina to spawn now. It is elapsed full intervals times
		/// phyPowerCountEveryTime plus any earlier unpicked amount, capped so stamina does not pass
		/// the configured max. It also moves the saved last-update time forward.
		/// </summary>
		private int CalPhyPowerCount () {
				DateTime now = GlobalUtil.GetNowDateTime ();
				int result = 0;
				if (GameManager.archive.GetPhyPower () < GameInitConfigUtil.config.maxPhyPower) {
						DateTime lastTime;
						if (GameManager.archive.otherData.signData.phyPowerLastUpdateTime != null) {
								lastTime = DateTime.Parse (GameManager.archive.otherData.signData.phyPowerLastUpdateTime);
						} else {
								// With no saved time, intervals are counted from today's midnight.
								lastTime = new DateTime (now.Year, now.Month, now.Day, 0, 0, 0);
						}
						TimeSpan timeSpan = now - lastTime;
						int interval = (int)timeSpan.TotalSeconds;
						if (interval < 0) {
								interval = 0;
						}
						int intervalCount = interval / phyPowerDropInterval;
						result = intervalCount * phyPowerCountEveryTime;
						// Adds stamina that was earned earlier but never picked up.
						result += GameManager.archive.otherData.signData.phyPowerCount;
						// Cap example: with max 100, current 95 and 10 pending, the result drops
						// to 5.
						if (result + GameManager.archive.GetPhyPower () > GameInitConfigUtil.config.maxPhyPower) {
								result = GameInitConfigUtil.config.maxPhyPower - GameManager.archive.GetPhyPower ();
						}
						result = result < 0 ? 0 : result;
				}
				// Stores the pending amount so unpicked stamina carries into the next session. It
				// is zero when stamina is already at max.
				GameManager.archive.otherData.signData.phyPowerCount = result;
			
				// Moves the last-update time to the latest interval boundary since today's
				// midnight. At 08:30 with 720 s, 30600 / 720 = 42, and 42 * 720 = 30240 s, which
				// is 08:24. The partial interval is kept for next time.
				DateTime todayStartTime = new DateTime (now.Year, now.Month, now.Day, 0, 0, 0);
				TimeSpan timeSpan2 = now - todayStartTime;
				int totalInterval = (int)timeSpan2.TotalSeconds;
				int totalIntervalCount = totalInterval / phyPowerDropInterval;
				DateTime newLastTime = todayStartTime.AddSeconds (totalIntervalCount * phyPowerDropInterval);
				GameManager.archive.otherData.signData.phyPowerLastUpdateTime = GlobalUtil.FormateDateTime (newLastTime);
			
				return result;
		}

		/// <summary>
		/// Grants the drop's amount but no more than the room left under the max, and shows it as
		/// floating text at the drop.
		/// </summary>
		private void OnPickUpPhyPower (PhyPowerSignDrop phyPowerDrop) {
				int count = phyPowerDrop.count;
				if (GameManager.archive.GetPhyPower () + phyPowerDrop.count > GameInitConfigUtil.config.maxPhyPower) {
						count = GameInitConfigUtil.config.maxPhyPower - GameManager.archive.GetPhyPower ();
				}
				GameManager.archive.AddPhyPower (count);
				ArtTextTipUtil.instance.ShowPhyPower (phyPowerDrop.transform.position + showTipoffSet, count);
				// Clears the pending amount so the next session does not spawn it again.
				GameManager.archive.otherData.signData.phyPowerCount = 0;
		}
	
		/// <summary>
		/// Clears the daily item flag when the saved refresh time falls on a different calendar
		/// date than today. It then spawns the item drop unless it was already picked today. This
		/// reads refreshTime before DoInit's SaveArchive overwrites it with today.
		/// </summary>
		private void DoItemDropSign () {
				if (GameManager.archive.otherData.signData.pickUpItemSign) {
						DateTime lastRefreshTime;
						if (GameManager.archive.otherData.signData.refreshTime != null) {
								lastRefreshTime = DateTime.Parse (GameManager.archive.otherData.signData.refreshTime);
						} else {
								lastRefreshTime = GlobalUtil.GetNowDateTime ();
								lastRefreshTime = lastRefreshTime.AddDays (-1);
						}
				
						DateTime now = GlobalUtil.GetNowDateTime ();
						if (lastRefreshTime.Day != now.Day || lastRefreshTime.Month != now.Month || lastRefreshTime.Year != now.Year) {
								GameManager.archive.otherData.signData.pickUpItemSign = false;
						}
				}
			
				if (!GameManager.archive.otherData.signData.pickUpItemSign) {
						this.StartCoroutine ("CreateItemDropSign");
				}
		}
	
		/// <summary>
		/// Tries a new random spot each frame until one passes the walkable and hero-distance
		/// checks. Unlike the other spawners it never gives up, and the drop is not tracked in
		/// _dropInstanceList.
		/// </summary>
		private IEnumerator CreateItemDropSign () {
				Vector2 pos = Vector2.zero;
				while (true) {
						yield return new WaitForEndOfFrame ();
						int x = UnityEngine.Random.Range (200, Screen.width - 200);
						int y = UnityEngine.Random.Range (150, Screen.height - 150);
						pos = (Vector2)UnityEngine.Camera.main.ScreenToWorldPoint (new Vector2 (x, y));
						GridNode node = MapGridFactory.instance.GetNode (pos);
						if (node.walkable) {
								bool result = true;
								for (int i = 0; i < _heros.Count; i++) {
										float disx = _heros [i].transform.position.x - pos.x;
										float disy = _heros [i].transform.position.y - pos.y;
										if (Mathf.Abs (disx) < 1 || Mathf.Abs (disy) < 0.8f) {
												result = false;
												break;
										}
								}
								if (result) {
										break;
								}
						}
				}
				ItemSignDrop sDrop = (ItemSignDrop)Instantiate (itemSignDrop);
				sDrop.OnPickUpEvent += OnPickUpItem;
				sDrop.Show ();
				sDrop.transform.position = new Vector3 (pos.x, pos.y, pos.y);
		}
	
		/// <summary>
		/// The daily flag is set only when the bag accepts the item, so with a full bag the day's
		/// item still counts as not picked up.
		/// </summary>
		private void OnPickUpItem (ItemSignDrop isd) {
				ItemEntity item = new ItemEntity (isd.itemPre);
				item.SetCount (isd.count);
				if (GameManager.archive.bag.AddItem (item)) {
						GameManager.archive.otherData.signData.pickUpItemSign = true;
						string msg = isd.itemPre.GetAlias () + " +" + isd.count;
						FrameTip.instance.ShowMsg (msg, FrameTipIcon.Happy);
				}
		}
}
