/*
 * Shows one day's gift. The hero and item cells appear only when that part is set, and the diamond
 * count goes to towDiamodBtt when either of them is shown, otherwise to onlyDiamondBtt.
 */
using UnityEngine;

public class MainUIDayRewardPanel : MonoBehaviour {
	public MainUIDayRewardDiamondBtt onlyDiamondBtt;
	public MainUIDayRewardDiamondBtt towDiamodBtt;
	public MainUIDayRewardItemBtt itemBtt;
	public MainUIDayRewardHeroBtt heroBtt;

	public void Show (SevenDayGiftEntity gift) {
		if (gift.heroName != null && gift.heroName.Trim() != string.Empty) {
			heroBtt.gameObject.SetActive(true);
			heroBtt.ShowHero(gift.heroName);
		}
		else {
			heroBtt.gameObject.SetActive(false);
		}

		if (gift.itemPre != null) {
			itemBtt.gameObject.SetActive(true);
			itemBtt.SetItem(gift.itemPre);
		}
		else {
			itemBtt.gameObject.SetActive(false);
		}

		// One of the two diamond cells is always shown, even when diamond is 0.
		if (heroBtt.gameObject.activeSelf || itemBtt.gameObject.activeSelf) {
			towDiamodBtt.gameObject.SetActive(true);
			onlyDiamondBtt.gameObject.SetActive(false);
			towDiamodBtt.Show(gift.diamond);
		}
		else {
			towDiamodBtt.gameObject.SetActive(false);
			onlyDiamondBtt.gameObject.SetActive(true);
			onlyDiamondBtt.Show(gift.diamond);
		}
	}
}
