/*
 * Confirm dialog whose tip text is a template: the first Show caches the original text, and every
 * Show replaces "${diamond}" with the amount, for example 50.
 */
using UnityEngine;
using UnityEngine.UI;

public class PSkillPointMinusSurePanel : MonoBehaviour {
	public Text tip;
	private string oldValue;

	public void Show(int diamond) {
		gameObject.SetActive(true);
		
		// Caching keeps the placeholder available; replacing in tip.text itself would work only
		// once.
		if(oldValue == null) {
			oldValue = tip.text;
		}
		
		string newValue = oldValue.Replace("${diamond}", diamond + "");
		
		tip.text = newValue;
	}
	
	public void Hide() {
		gameObject.SetActive(false);
	}
}
