/*
 * Wraps a root object whose own active flag serves as the visibility state.
 */
using UnityEngine;

public class MainUIGiftPanel : MonoBehaviour {
	
	public GameObject root;
	
	public void Show(bool value){
		root.SetActive(value);
	}
	
	public bool isShow{
		get{
			return root.activeSelf;
		}
	}
}
