/*
 * A button showing one skill entity's icon and level; a null entity locks it and shows level 0.
 * Selection is tracked in a static field shared by all SkillShowBtt instances through the
 * overridden currentBtt.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillShowBtt : UIBaseBtt
{
		private Text _level;
		private SkillEntity _sEntity;
		private static UIBaseBtt _currentBtt;

		protected override void Awake ()
		{
				_level = transform.FindChild ("Level").GetComponent<Text> ();
				base.Awake ();
		}

		public void SetSkillEntity (SkillEntity newSEntity)
		{
				_sEntity = newSEntity;
				if (newSEntity != null)
				{
						locked = false;
						ABaseSkill skill = SkillResourceManager.GetSkill (newSEntity.skillName);
						icon.gameObject.SetActive (true);
						icon.sprite = skill.icon;
						level.text = _sEntity.level + string.Empty;
				} else
				{
						locked = true;
						icon.gameObject.SetActive (false);
						icon.sprite = null;
						level.text = "0";
				}
		}

		public SkillEntity skillEntity {
				get {
						return _sEntity;
				}
		}

		public override UIBaseBtt currentBtt {
				get {
						return _currentBtt;
				}
				set {
						_currentBtt = value;
				}
		}

		/// <summary>
		/// The label is also looked up lazily, so SetSkillEntity works even if it is called before
		/// Awake.
		/// </summary>
		public Text level {
				get {
					if (_level == null) {
					_level = transform.FindChild ("Level").GetComponent<Text> ();
					}
						return _level;
				}
		}
}
