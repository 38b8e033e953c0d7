/*
 * Drives a notification badge from archive state. Refresh runs on bag-change events, and at start
 * once the UI guide is finished, and flags new bag items and new heroes. While neither flag is
 * set, Update shows the badge when any hero has unspent skill points. The static instance lets
 * other badges read these flags.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class HeroEquipmentTip : MonoBehaviour
{
		public static HeroEquipmentTip instance;
		public Image tip;
		[NonSerialized]
		public bool newItem;
		[NonSerialized]
		public bool newHero;
		[NonSerialized]
		public bool moreSkillPoint;

		void Awake ()
		{
				instance = this;
				GameManager.instance.OnArchiveBagChangeEvent += Refresh;
		}

		void Start ()
		{
				if (GameManager.archive.otherData.finishUIGuid) {
			Refresh ();
				}
		}

		public void Refresh ()
		{
		// Refresh is skipped while moreSkillPoint is set, which leaves the last newItem and
		// newHero values in place.
		if (GameManager.archive != null && !moreSkillPoint) {
						newItem = false;
						for (int i = 0; i < GameManager.archive.bag.items.Count; i++)
						{
								if (GameManager.archive.bag.items [i] != null && GameManager.archive.bag.items [i].newItem)
								{
										// Only items that the item manager can resolve count here,
										// and the same holds for heroes by name below.
										if (ItemResourceManager.GetItem (GameManager.archive.bag.items [i].itemName))
										{
												newItem = true;
												break;
										}
								}
						}

						newHero = false;
						for (int j = 0; j < GameManager.archive.tip.heros.Count; j++)
						{
								if (HeroResourceManager.GetHero (GameManager.archive.tip.heros [j]) != null)
								{
										newHero = true;
										break;
								}
						}

						if (newItem || newHero)
						{
								tip.gameObject.SetActive (true);
						} else
						{
								tip.gameObject.SetActive (false);
						}
				}
			
		}

		void Update ()
		{
				if (GameManager.archive.otherData.finishUIGuid) {
			// When Refresh found a new item or hero, the badge stays on and skill points are not
			// rechecked.
			if (!newItem && !newHero) {
				moreSkillPoint = false;
				for (int i = 0; i < GameManager.archive.heros.Count; i++) {
					if (CharactorUtil.CalculateRestSkillPoint (GameManager.archive.heros [i]) > 0) {
						moreSkillPoint = true;
						break;
					}
				}

				if (moreSkillPoint) {
					tip.gameObject.SetActive (true);
				} else {
					tip.gameObject.SetActive (false);
				}
			} else {
				tip.gameObject.SetActive (true);
			}
		}
		}
}
