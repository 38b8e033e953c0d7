/*
 * Places a tip on screen in pixel coordinates, scaling its design size by the ratio of the real
 * screen to a 1366x768 reference. CalPosition puts the tip next to a point and flips it toward the
 * centre, while StillPosition uses a fixed spot in the left or right half. Awake must run first to
 * fetch the RectTransform.
 */
using UnityEngine;

public class BaseTip : MonoBehaviour {
	protected RectTransform _rt;
	protected Vector2 _oriSize;

	protected virtual void Awake() {
		_rt = GetComponent<RectTransform>();
		_oriSize = _rt.sizeDelta;
	}

	private Vector2 _tepmP;
	/// <summary>
	/// On a 1920x1080 screen srW is about 1.406, so a 200-wide tip spans about 281 pixels; a point
	/// at x = 1500, past the middle (960), puts the tip at x = 1219 so it opens leftward.
	/// </summary>
	protected void CalPosition(Vector2 position) {
		float w = Screen.width;//1366
		float h = Screen.height;//768
		Vector2 initSize = new Vector2(1366, 768);
		float srW = w / initSize.x;
		float srH = h / initSize.y;

		if(position.x > w / 2) {
			_tepmP.x = position.x - _rt.sizeDelta.x * srW;
		} else {
			_tepmP.x = position.x;
		}

		if(position.y > h / 2) {
			_tepmP.y = position.y - _rt.sizeDelta.y * srH;
		} else {
			_tepmP.y = position.y;
		}

		// Vertical clamp keeps the whole scaled tip within 0 to h.
		_tepmP.y = _tepmP.y < 0 ? 0 : _tepmP.y;
		if(_tepmP.y + _rt.sizeDelta.y * srH > h) {
			_tepmP.y = h - _rt.sizeDelta.y * srH;
		}

		transform.position = _tepmP;
	}

	protected void StillPosition(bool left) {
		float w = Screen.width;//1366
		float h = Screen.height;//768
		Vector2 initSize = new Vector2(1366, 768);
		float srW = w / initSize.x;
		float srH = h / initSize.y;

		if(left) {
			// Left centres the tip within the left half; right starts it at the screen centre.
			_tepmP.x = (w / 2 - _rt.sizeDelta.x * srW) / 2;
		} else {
			_tepmP.x = w / 2;
		}
		
		// Top edge sits one seventh of the screen height below the top; with h 768 and a tip
		// height of 300 this gives y = 768 - 300 - 109.7 = 358.3.
		_tepmP.y = h - _rt.sizeDelta.y * srH - h / 7;
		_tepmP.y = _tepmP.y < 0 ? 0 : _tepmP.y;
		if(_tepmP.y + _rt.sizeDelta.y * srH > h) {
			_tepmP.y = h - _rt.sizeDelta.y * srH;
		}

		transform.position = _tepmP;
	}


}
