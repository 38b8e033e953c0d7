/*
 * Controls the visibility of the bottom-bar buttons.
 */
using UnityEngine;

public class MainUIBottomPanel : MonoBehaviour {
	public MainUIBottomBtt[] btts;
	
	public void ShowAllBtts(){
		for(int i=0;i<btts.Length;i++){
			btts[i].gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Shows only the button at index num; with 4 buttons and num 2, only index 2 stays active, and
	/// an out-of-range num hides all of them.
	/// </summary>
	public void OnlyShowBtt(int num){
		for(int i=0;i<btts.Length;i++){
			if(i == num){
				btts[i].gameObject.SetActive(true);
			}else{
				btts[i].gameObject.SetActive(false);
			}
		}
	}
	
	public void Hide(){
		gameObject.SetActive(false);
	}
}
