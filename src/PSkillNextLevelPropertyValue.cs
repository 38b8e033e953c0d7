/*
 * Next-level line of a passive skill: it shows the description and the number of stars needed,
 * then resizes the row to fit the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PSkillNextLevelPropertyValue : PropertyRect {
	public Text need;

	public void Set(string des, int needStars) {
		// Needed because Set can run before Awake has cached the Text and rect references.
		CheckInit();

		value.text = des;
		need.text = needStars + "";

		ResetRect();
	}
}
