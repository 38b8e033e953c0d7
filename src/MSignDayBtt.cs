/*
 * Day cell of the sign-in grid. Show sets its text and highlight frame, and a click asks
 * MSignManager to show the reward for index, which other code assigns.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MSignDayBtt : MonoBehaviour , IPointerClickHandler {
	public GameObject lightFrame;
	public Text text;

	[HideInInspector]
	public int index;

	public void Show (string value, bool showLightFrame) {
		text.text = value;
		lightFrame.SetActive(showLightFrame);
	}

	public void OnPointerClick (PointerEventData eventData) {
		MSignManager.instance.ShowDayReward(index, true);
	}
}
