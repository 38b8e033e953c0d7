/*
 * Shows, hides or toggles its own game object on request.
 */
using UnityEngine;

public class MainUIExternalResourecePanel : MonoBehaviour
{
	public void Show(bool value){
		gameObject.SetActive(value);
	}

	public void Toggle(){
		gameObject.SetActive(!gameObject.activeSelf);
	}
}
