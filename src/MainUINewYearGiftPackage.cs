/*
 * After a successful purchase, marks the new-year gift as bought in the save and refreshes the
 * gift list if it is active, which removes the button.
 */
using UnityEngine;

public class MainUINewYearGiftPackage : MainUIGiftPackage {
	protected override void OnFinishBuy (bool value) {
		base.OnFinishBuy(value);

		if (value) {
			GameManager.archive.otherData.signData.newYearGift = true;
			if (MainUIGiftPanelList.instance != null && MainUIGiftPanelList.instance.gameObject.activeSelf) {
				MainUIGiftPanelList.instance.Refresh();
			}
		}
	}
}
