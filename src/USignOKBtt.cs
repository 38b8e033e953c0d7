/*
 * Sign-in confirm button. A click plays its sound and signs if today is still unsigned, and Update
 * relabels the button every frame from IsSigned.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class USignOKBtt : MonoBehaviour, IPointerClickHandler {
		public SoundData sound;
		public UnityEngine.UI.Text label;
		
		public USignManager uSignManager;

		public void OnPointerClick (PointerEventData eventData) {
				GlobalSoundManager.instance.PlaySound(sound);
				if (!uSignManager.IsSigned ()) {
						uSignManager.Sign ();
				}
		}

		private void Update () {
				if (!uSignManager.IsSigned ()) {
						label.text = "签到";
				} else {
						label.text = "已签到";
				}
		}
}
