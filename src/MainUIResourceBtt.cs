/*
 * Base for diamond-priced shop buttons. A click plays the sound and records the button as
 * currentBtt; subclasses call this first, then check the diamond balance.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainUIResourceBtt : MonoBehaviour,IPointerClickHandler {
	public static MainUIResourceBtt currentBtt;
	public SoundData sound;
	public string sureTipKey = "shop.sure.buy";
	public string noDiamondKey = "noDiamond";

	public virtual void OnPointerClick(PointerEventData eventData){
		GlobalSoundManager.instance.PlaySound(sound);
		currentBtt = this;
	}
	protected void ShowNoDiamondTip(){
		FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noDiamondKey),FrameTipIcon.Sad);
	}
}
