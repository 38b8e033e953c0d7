/*
 * One day's reward as set in the inspector: diamonds, an optional hero name and an optional item
 * prefab. MainUI7DayPanel grants each part that is set.
 */
using UnityEngine;

[System.Serializable]
public class SevenDayGiftEntity {
	public int diamond;
	public string heroName;
	public BaseItem itemPre;
}
