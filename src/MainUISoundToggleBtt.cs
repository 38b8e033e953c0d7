/*
 * Clicking toggles the global mute: onTip is shown while sound is on, so a click mutes if it was
 * shown and then flips it. Awake syncs onTip to the stored mute flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MainUISoundToggleBtt : MonoBehaviour, IPointerClickHandler {
		public Image onTip;

		public void OnPointerClick (PointerEventData eventData) {
				GlobalSoundManager.instance.SetMute (this.onTip.gameObject.activeSelf);
				onTip.gameObject.SetActive (!onTip.gameObject.activeSelf);
		}

		private void Awake () {
				onTip.gameObject.SetActive (!GlobalSoundManager.globalMute);
		}
}
