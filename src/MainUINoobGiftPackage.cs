/*
 * After a successful purchase, sets noobGift to 2 in the save and refreshes the gift list if it is
 * active, which removes the noob button.
 */
using UnityEngine;

public class MainUINoobGiftPackage : MainUIGiftPackage {
	protected override void OnFinishBuy (bool value) {
		base.OnFinishBuy(value);

		if (value) {
			GameManager.archive.otherData.signData.noobGift = 2;
			if (MainUIGiftPanelList.instance != null && MainUIGiftPanelList.instance.gameObject.activeSelf) {
				MainUIGiftPanelList.instance.Refresh();
			}
		}
	}
}
