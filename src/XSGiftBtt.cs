/*
 * Button for the newbie gift. A noobGift value of 2 marks it bought, showing the bought label and
 * ignoring clicks; any other value shows the cost and lets the click open XSGiftPannel.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class XSGiftBtt : MonoBehaviour,IPointerClickHandler {
	
	public SoundData sound;

	public XSGiftPannel xsGifgPanel;

	public GameObject costLabel;
	public GameObject bougthLabel;
	
	void Update(){
		if(GameManager.archive.otherData.signData.noobGift != 2){
			costLabel.SetActive(true);
			bougthLabel.SetActive(false);
		}else{
			costLabel.SetActive(false);
			bougthLabel.SetActive(true);
		}
	}

	public void OnPointerClick(PointerEventData eventData){
		if(GameManager.archive.otherData.signData.noobGift != 2){
			GlobalSoundManager.instance.PlaySound (sound);
			xsGifgPanel.Show();
		}
	}
}
