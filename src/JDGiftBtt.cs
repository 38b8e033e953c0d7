/*
 * Button for a one-time gift. Clicks open JDGiftPanel only while signData.jdGift is false. Every
 * frame it shows either the cost label or the bought label to match that flag, which the panel
 * sets after a successful purchase.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class JDGiftBtt : MonoBehaviour,IPointerClickHandler {
	
	public SoundData sound;

	public JDGiftPanel gifgPanel;
	
	public GameObject costLabel;
	public GameObject bougthLabel;
	
	public void OnPointerClick(PointerEventData eventData){
		if(GameManager.archive.otherData.signData.jdGift == false){
			GlobalSoundManager.instance.PlaySound (sound);
			gifgPanel.Show();
		}
	}
	
	void Update(){
		if(GameManager.archive.otherData.signData.jdGift== false){
			costLabel.SetActive(true);
			bougthLabel.SetActive(false);
		}else{
			costLabel.SetActive(false);
			bougthLabel.SetActive(true);
		}
	}
}
