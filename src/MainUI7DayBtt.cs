/*
 * Day tab of the seven-day panel. A click plays the sound, lights this tab and asks the panel for
 * the aims and reward of index. The static currentBtt remembers the lit tab, so lighting a new tab
 * turns the old one off.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 标示说应该弹出哪天的奖励和要求信息
/// </summary>
public class MainUI7DayBtt : MonoBehaviour , IPointerClickHandler {
	public SoundData sound;
	public GameObject lightFrame;
	public int index;

	private static MainUI7DayBtt currentBtt;

	public void OnPointerClick (PointerEventData eventData) {
		GlobalSoundManager.instance.PlaySound(sound);
		this.Select(true);
		MainUI7DayPanel.instance.ShowDayAimAndReward(index);
	}

	public void Select (bool value) {
		lightFrame.SetActive(value);
		if (value) {
			if (currentBtt != null && currentBtt != this) {
				currentBtt.Select(false);
			}
			currentBtt = this;
		}
	}
}
