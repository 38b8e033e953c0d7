/*
 * Sign-in button whose label follows MSignManager.IsSigned. A click always plays the sound, but it
 * signs and switches the label to the signed text only when today is not yet signed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MSignBtt : MonoBehaviour, IPointerClickHandler {
	public SoundData sound;
	public Text text;

	public string noSignTipKey = "msign.nosignBttLabel";
	public string hasSignedTipKey = "msign.hassignedBttLabel";

	void Start () {
		//检查是不是今天已经签到
		if (MSignManager.instance.IsSigned()) {
			text.text = LanguageUtil.GetUIValue(hasSignedTipKey);
		}
		else {
			text.text = LanguageUtil.GetUIValue(noSignTipKey);
		}
	}

	public void OnPointerClick (PointerEventData eventData) {
		GlobalSoundManager.instance.PlaySound(sound);
		if (!MSignManager.instance.IsSigned()) {
			MSignManager.instance.Sign();
			text.text = LanguageUtil.GetUIValue(hasSignedTipKey);
		}
	}
}
