/*
 * Pet guide hint, hidden on iPhone or once guid.pet is set. Otherwise it is shown at start only if
 * levelName has been finished.
 */
using UnityEngine;

public class MainUIPetGuid : MonoBehaviour {
	
	public string levelName;
	
	public GameObject[] checkUIs;
	
	public GameObject arrow;
	
	void Start(){
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			gameObject.SetActive(false);
		}else{
			if(GameManager.archive.otherData.guid.pet){
				gameObject.SetActive(false);
			}else if(GameManager.archive.HasFinishedMap(levelName)){
				gameObject.SetActive(true);
			}else{
				gameObject.SetActive(false);
			}
		}
	}
	
	void Update(){
		if(GameManager.archive.otherData.guid.pet){
			gameObject.SetActive(false);
			return;
		}
		// The arrow shows only when no checkUIs entry is active; any open one hides it.
		bool showArrow = true;
		for(int i=0;i<checkUIs.Length;i++){
			if(checkUIs[i].activeSelf){
				showArrow = false;
			}
		}
		arrow.SetActive(showArrow);
	}
}
