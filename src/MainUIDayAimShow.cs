/*
 * Passes one day's aim and day index to each of the four aim widgets that is assigned and skips
 * empty slots. Each widget then decides on its own whether to show and whether to mark its aim as
 * finished.
 */
using UnityEngine;

/// <summary>
/// 用于显示每一天的目标
/// </summary>
public class MainUIDayAimShow : MonoBehaviour {
	/// <summary>
	/// 客推1
	/// </summary>
	public MainUIDayHeroLevelAimBtt heroLevelAim;
	/// <summary>
	/// 客推1
	/// </summary>
	public MainUIDayMapAimBtt mapLevelAim;
	public MainUIDayLegendAimBtt legendLevelAim;

	/// <summary>
	/// 客推2
	/// </summary>
	public MainUIDayStartItemAimBtt startItemAim;

	public void SetValue (SevenDayAimEntity aim, int dayIndex) {
		if (heroLevelAim != null) {
			heroLevelAim.Show(aim, dayIndex);
		}
		if (mapLevelAim != null) {
			mapLevelAim.Show(aim, dayIndex);
		}
		if (legendLevelAim != null) {
			legendLevelAim.Show(aim, dayIndex);
		}
		if (startItemAim != null) {
			startItemAim.Show(aim, dayIndex);
		}
	}
}
