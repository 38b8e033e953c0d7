/*
 * Shows a player skill's icon and, on click, a tip with a highlight frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MainUIGiftPskillBtt : MonoBehaviour,IPointerClickHandler {
	
	public SoundData sound;

	public GameObject tip;
	
	public Image icon;
	public ABasePlayerSkill pskillPre;

	public GameObject lightFrame;
	
	void Start(){
		icon.sprite = pskillPre.icon;
	}

	public void OnPointerClick(PointerEventData eventData){
		GlobalSoundManager.instance.PlaySound (sound);

		tip.SetActive(true);
		lightFrame.SetActive(true);
	}

	/// <summary>
	/// While shown, the next left-button press anywhere hides both. The opening click fires on
	/// release, after its press frame, so it does not close them.
	/// </summary>
	void Update(){
		if(lightFrame.activeSelf){
			if(Input.GetMouseButtonDown(0)){
				lightFrame.SetActive(false);
				tip.SetActive(false);
			}
		}
	}
}
