/*
 * A popup for one skill that sizes itself to the description text and moves horizontally to an x
 * position chosen per slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaikeSkillInfoPanel : MonoBehaviour
{
		public RectTransform rt;
		public Text skillName;
		public Text skillDescription;
		public RectTransform skillDescriptionRt;
		public float baseHeight = 145;
		public float baseSkllDesHeight = 10;
		public float[] skillSizeXAxis = new float[4];

		public void ShowSkill (int index, ABaseSkill skill)
		{
				gameObject.SetActive (true);
				skillName.text = skill.alias;
				skillDescription.text = skill.baikeDescription;
				Vector2 size = skillDescriptionRt.sizeDelta;
				// Both heights follow the text's preferredHeight: with a preferredHeight of 60 and
				// the default values, the description rect becomes 70 and the panel 205.
				size.y = skillDescription.preferredHeight + baseSkllDesHeight;
				skillDescriptionRt.sizeDelta = size;
				size = rt.sizeDelta;
				size.y = baseHeight + skillDescription.preferredHeight;
				rt.sizeDelta = size;
				Vector2 pos = rt.anchoredPosition;
				// index must fall within skillSizeXAxis, which defaults to four entries.
				pos.x = skillSizeXAxis [index];
				rt.anchoredPosition = pos;
		}

		public void Hide ()
		{
				gameObject.SetActive (false);
		}
}
