/*
 * Label and value row that grows in height to fit long value text. CheckInit finds the child Text
 * objects "Label" and "Value" and records the design heights once. ResetRect then compares the
 * value's preferred height against those heights. SetProperty and subclasses call CheckInit before
 * writing text, so they work before Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class PropertyRect : MonoBehaviour {
	protected Text label;
	protected Text value;
	protected RectTransform rt;
	protected RectTransform valueRt;

	protected float originalHeight;
	protected float originalValueHeight;

	private bool init;

	protected Vector2 tempV = Vector2.zero;
	protected Vector2 tempR = Vector2.zero;

	protected virtual void Awake() {
		CheckInit();
	}

	public void SetProperty(string p, string v) {
		CheckInit();
		label.text = p;
		value.text = v;
		ResetRect();
	}

	public void SetProperty(string v) {
		CheckInit();
		value.text = v;
		ResetRect();
	}

	/// <summary>
	/// Only grows: with a row of 40 and a value of 20, a preferred height of 50 sets the value to
	/// 50 and the row to 40 + 30 = 70. Shorter text later leaves the earlier size in place.
	/// </summary>
	protected void ResetRect() {
		float valueHight = value.preferredHeight;
		if(valueHight > originalValueHeight) {
			tempV.x = valueRt.sizeDelta.x;
			tempV.y = valueHight;
			valueRt.sizeDelta = tempV;
			
			tempR.x = rt.sizeDelta.x;
			tempR.y = originalHeight + (valueHight - originalValueHeight);
			if(tempR.y < originalHeight) {
				tempR.y = originalHeight;
			}
			rt.sizeDelta = tempR;
		}
	}

	/// <summary>
	/// Current row height after any growth, for stacking rows.
	/// </summary>
	public float height {
		get {
			return rt.sizeDelta.y;
		}
	}

	protected void CheckInit() {
		if(!init) {
			init = true;
			label = transform.FindChild("Label").GetComponent<Text>();
			value = transform.FindChild("Value").GetComponent<Text>();
			valueRt = value.GetComponent<RectTransform>();
			rt = GetComponent<RectTransform>();

			// Design sizes are captured at the first init only, so growth is always measured from
			// the prefab sizes.
			originalHeight = rt.sizeDelta.y;
			originalValueHeight = valueRt.sizeDelta.y;

		}
	}

	public Text propertyLable {
		get {
			return label;
		}
	}

	public Text propertyValue {
		get {
			return value;
		}
	}
}
