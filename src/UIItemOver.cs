/*
 * Drag ghost icon: Follow shows the icon and moves it to the mouse, converting through the UI
 * camera when one exists and the main camera otherwise, then zeroes the local z.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIItemOver : MonoBehaviour {

	public Image icon;

	public void SetIcon(Sprite _icon) {
		icon.sprite = _icon;
	}

	public void Follow() {
		icon.gameObject.SetActive(true);
		if(UICamera.instance != null) {
			transform.position = UICamera.instance.uiCamera.ScreenToWorldPoint(Input.mousePosition);
		} else {
			transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		}
		Vector3 pos = transform.localPosition;
		pos.z = 0f;
		transform.localPosition = pos;
	}

	public void Hide() {
		icon.gameObject.SetActive(false);
	}
}
