/*
 * Always shows itself, puts the aim's heroLevel into showTipStr, and turns finishTip on when
 * MainUI7DayPanel.instance reports the hero aim met for dayIndex, so that panel instance must
 * exist.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 需要达成的某一天的要求 - 英雄等级
/// </summary>
public class MainUIDayHeroLevelAimBtt : MonoBehaviour {
	public GameObject finishTip;
	public Text showLabel;
	public string showTipStr = "英雄最高等级达到 ${param} 级";

	public void Show (SevenDayAimEntity aim, int dayIndex) {
		base.gameObject.SetActive(true);

		string tip = showTipStr.Replace("${param}", aim.heroLevel + string.Empty);
		showLabel.text = tip;

		if (MainUI7DayPanel.instance.HasFinishHeroAim(dayIndex)) {
			finishTip.SetActive(true);
		}
		else {
			finishTip.SetActive(false);
		}
	}
}
