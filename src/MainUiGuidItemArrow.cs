/*
 * Each frame, shows the note only while item info panel 1 is closed.
 */
using UnityEngine;

public class MainUiGuidItemArrow : MonoBehaviour {
	public GameObject note;
	
	void Update(){
		if(MainUIItemManager.myInstance.itemInfoPanel1.IsShow){
			note.SetActive(false);
		}else{
			note.SetActive(true);
		}
	}
}
