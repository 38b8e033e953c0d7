/*
 * Shows a character's tip icon, its alias with the level appended as "(L3)" for level 3, and its
 * description, by toggling its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharactorInfoTip : MonoBehaviour {
	public Image icon;
	public Text chaName;
	public Text description;

	public void Show(BaseCharactor cha, int level) {
		gameObject.SetActive(true);
		icon.sprite = cha.tipIcon;
		chaName.text = cha.alias + "(L" + level + ")";
		description.text = cha.tipDescription;
	}

	public void Hide() {
		gameObject.SetActive(false);
	}
}
