/*
 * Plays a sound and opens the gift package panel on click, with no bought-state check.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainUIShopGiftPackageBtt : MonoBehaviour,IPointerClickHandler {

	public SoundData sound;

	public MainUIGiftPackage bigPackage;

	public void OnPointerClick(PointerEventData eventData){
		GlobalSoundManager.instance.PlaySound (sound);

		bigPackage.Show();
	}
}
