/*
 * Plays a sound and opens any AbstratGiftPanel, with no bought-state check.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class NormalGiftBtt : MonoBehaviour,IPointerClickHandler {

	public SoundData sound;
	public AbstratGiftPanel gifgPanel;

	public void OnPointerClick(PointerEventData eventData){
		GlobalSoundManager.instance.PlaySound (sound);
		gifgPanel.Show();
	}
}
