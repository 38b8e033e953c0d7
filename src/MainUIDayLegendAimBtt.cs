/*
 * Shows only when legendCount is above 0 and hides itself otherwise. When shown, it puts the count
 * into showTipStr and turns finishTip on from the panel's HasFinishLegendAim for dayIndex.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIDayLegendAimBtt : MonoBehaviour {
	public GameObject finishTip;
	public Text showLabel;
	public string showTipStr = "共获得 ${param} 件传说装备";
	
	public void Show (SevenDayAimEntity aim, int dayIndex) {
		if (aim.legendCount > 0) {
			base.gameObject.SetActive(true);
			
			string tip = showTipStr.Replace("${param}", aim.legendCount + string.Empty);
			showLabel.text = tip;
			
			if (MainUI7DayPanel.instance.HasFinishLegendAim(dayIndex)) {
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
