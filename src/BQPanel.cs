/*
 * Menu panel whose shortcuts close it and then open another main-UI tab. Each shortcut calls that
 * tab button's click handler with null event data, so those handlers must not read the event
 * argument.
 */
using UnityEngine;

public class BQPanel : MonoBehaviour {
	public MainUIBuyBtt buyBtt;
	public MainUIBottomBtt heroBottomBtt;
	public MainUIBottomBtt pskillBottomBtt;
	public MainUIBottomBtt fusionBottomBtt;
	public MainUIBottomBtt shopBottomBtt;
	
	public void TSLevel(){
		Hide ();
		buyBtt.OnPointerClick (null);
	}
	
	public void GHEquipment(){
		Hide ();
		shopBottomBtt.OnPointerClick (null);
	}
	
	public void ShowHero(){
		Hide ();
		heroBottomBtt.OnPointerClick (null);
	}
	
	public void ShowPSkill(){
		Hide ();
		pskillBottomBtt.OnPointerClick (null);
	}
	
	public void ShowFusion(){
		Hide ();
		fusionBottomBtt.OnPointerClick (null);
	}
	
	/// <summary>
	/// Hide also clears the highlight border through the MainUIBqBtt singleton, so that button's
	/// Awake must have run first.
	/// </summary>
	public void Hide(){
		gameObject.SetActive (false);
		MainUIBqBtt.instance.HideLightBorder ();
	}
	
	public void Show(){
		gameObject.SetActive (true);
	}
}
