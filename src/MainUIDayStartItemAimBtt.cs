/*
 * Shows only when startCount is above 0 and hides itself otherwise. When shown, it fills both
 * placeholders, so startItemCount 4 and startCount 3 put 4 and 3 into the text, and it turns
 * finishTip on from the panel's HasFinishStartItemAim for dayIndex.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 客推2
/// </summary>
public class MainUIDayStartItemAimBtt : MonoBehaviour {
	public GameObject finishTip;
	public Text showLabel;
	public string showTipStr = "为英雄穿上至少 ${itemCount} 件 ${startCount} 星的传说装备";

	public void Show (SevenDayAimEntity aim, int dayIndex) {
		if (aim.startCount > 0) {
			base.gameObject.SetActive(true);

			string tip = showTipStr.Replace("${itemCount}", aim.startItemCount + string.Empty);
			tip = tip.Replace("${startCount}", aim.startCount + string.Empty);
			showLabel.text = tip;

			if (MainUI7DayPanel.instance.HasFinishStartItemAim(dayIndex)) {
				finishTip.SetActive(true);
			}
			else {
				finishTip.SetActive(false);
			}
		}
		else {
			base.gameObject.SetActive(false);
		}
	}
}
