/*
 * Always shows itself, puts the aim's mapCount into showTipStr, and turns finishTip on when
 * MainUI7DayPanel.instance reports the map aim met for dayIndex.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 客推1：需要达成的某一天的要求 - 需要打过多少关
/// </summary>
public class MainUIDayMapAimBtt : MonoBehaviour {
	public GameObject finishTip;
	public Text showLabel;
	public string showTipStr = "完成剧情关卡第 ${param} 关";
	
	public void Show (SevenDayAimEntity aim, int dayIndex) {
		base.gameObject.SetActive(true);
		
		string tip = showTipStr.Replace("${param}", aim.mapCount + string.Empty);
		showLabel.text = tip;
		
		if (MainUI7DayPanel.instance.HasFinishMapAim(dayIndex)) {
			finishTip.SetActive(true);
		}
		else {
			finishTip.SetActive(false);
		}
	}
}
