/*
 * Singleton wrapper around the pet panel root: Awake registers the instance, Show toggles the
 * root, and hiding also clears the highlight on the show-pet button.
 */
using UnityEngine;

public class MainUIPetPanel : MonoBehaviour {

	public GameObject panelRoot;
	
	
	private static MainUIPetPanel _instance;
	public static MainUIPetPanel instance{
		get{
			return _instance;
		}
	}
	void Awake(){
		_instance = this;
	}
	public void Show(bool value){
		panelRoot.SetActive(value);
		if(!value){
			MainUIShowPetPanelBtt.instance.HideLightBorder();
		}
	}
	public bool isShow{
		get {
			return panelRoot.activeSelf;
		}
	}
}
