/*
 * Reset confirmation: it keeps the original tip text as a template the first time and replaces
 * "${diamond}" with the cost each time it is shown, for example 50.
 */
using UnityEngine;
using UnityEngine.UI;

public class PSkillResetSurePanel : MonoBehaviour {
	public Text tip;
	private string oldValue;

	public void Show(int diamond) {
		gameObject.SetActive(true);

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
