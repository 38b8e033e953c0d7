/*
 * A badge for player skills: it shows a new-skill tip while the archive lists a new skill that
 * resolves, and otherwise a counter of unspent skill points. The static instance exposes
 * UpdateSkillPointTip to other code.
 */
using UnityEngine;
using UnityEngine.UI;

public class PSkillTip : MonoBehaviour
{
		public Image tip;
		public GameObject pointTipRoot;
		public Text pointText;
		private static PSkillTip _instance;

		public static PSkillTip instance {
				get {
						return _instance;
				}
		}

		void Awake ()
		{
				_instance = this;
		}

		void Start ()
		{
				UpdateNewSkillInfo ();
				UpdateSkillPointTip ();
		}

		void Update ()
		{
			if (GameManager.archive.otherData.finishUIGuid) {
			UpdateNewSkillInfo ();
			}
		}

		private void UpdateNewSkillInfo ()
		{
				if (GameManager.archive != null)
				{
						bool newSkill = false;
						// The increment and decrement cancel, so every pass checks index 0. Names
						// that do not resolve are removed from the front until one resolves or the
						// list is empty.
						for (int i = 0; i < GameManager.archive.tip.pSkills.Count; i++, i -= 1)
						{
								if (PlayerSkillResourceManager.GetSkill (GameManager.archive.tip.pSkills [i]) != null)
								{
										newSkill = true;
										break;
								} else
								{
										GameManager.archive.tip.pSkills.RemoveAt (i);
								}
						}

						// When the new-skill tip turns off, the point counter is refreshed right
						// after hiding the tip, because UpdateSkillPointTip shows the counter only
						// while the tip is inactive.
						if (tip.gameObject.activeSelf && !newSkill)
						{
								tip.gameObject.SetActive (false);
								UpdateSkillPointTip ();
						}

						tip.gameObject.SetActive (newSkill);

						if (newSkill)
						{
								pointTipRoot.SetActive (false);
						}
				}
		}

		public void UpdateSkillPointTip ()
		{
				if (!tip.gameObject.activeSelf) {
						// For example, 5 total points and 3 used shows "2".
						int remaining = GlobalUtil.GetTotalPSkillPoints () - GlobalUtil.GetUsedPSkillPoints ();
						if (remaining > 0)
						{
								pointTipRoot.SetActive (true);
								pointText.text = remaining + string.Empty;
						} else
						{
								pointTipRoot.SetActive (false);
						}
				} else {
			pointTipRoot.SetActive (false);
		}
		}
}
