/*
 * Enemy version of the info tip: it fills in the icon, the alias with the level appended, for
 * example "(L3)" for level 3, and the description, and it hides the tip by deactivating it.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyInfoTip : MonoBehaviour {
	public Image icon;
	public Text enemyName;
	public Text description;

	public void ShowEnemy(BaseCharactor enemy, int level) {
		gameObject.SetActive(true);
		icon.sprite = enemy.tipIcon;
		enemyName.text = enemy.alias + "(L" + level + ")";
		description.text = enemy.tipDescription;
	}

	public void Hide() {
		gameObject.SetActive(false);
	}
}
