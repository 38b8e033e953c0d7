/*
 * A skill slot on the detail panel: a long press opens the info panel for its skill at this slot's
 * index num, and releasing hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaikeSkillBtt : AUIBtt
{
		public Image icon;
		public int num;
		public BaikePanel baikePanel;
		public ABaseSkill skill;

		public void SetSkill (ABaseSkill skill)
		{
				this.skill = skill;
				if (skill != null)
				{
						icon.gameObject.SetActive (true);
						icon.sprite = skill.icon;
				} else
				{
						icon.gameObject.SetActive (false);
				}
		}

		public override void BttLongPressed ()
		{
				if (skill != null)
				{
						baikePanel.skillInfoPanel.ShowSkill (num, skill);
				}
		}

		public override void BttDownUp ()
		{
				baikePanel.skillInfoPanel.Hide ();
		}

		public override void BttUp (bool playSound)
		{
				// The base BttUp is not called; the sound plays here only when asked for.
				baikePanel.skillInfoPanel.Hide ();
				if (playSound)
				{
						PlayBttUpSound ();
				}
		}
}
