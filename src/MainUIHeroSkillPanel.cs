/*
 * Skill page of the hero panel. Init hooks every child skill button's OnSelectEvent to
 * OnSelectSkill. Render loads the current hero's skills into the buttons and reselects a slot.
 * OnSelectSkill fills the name, description, magic power damage, spare points and the current and
 * next level texts. The add, reduce and reset methods change SkillEntity levels in place, then
 * redraw the page and ask MainUIHeroPanel to refresh the hero's properties.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIHeroSkillPanel : MainUIWorkPanel
{
	public Text skillName;
	public Text skillDes;

	public MainUIHeroSkillPowerProperty magicPowerMul;

	public Text restSkillPoints;

	public PropertyRect currentLevelDes;
	public MainUIHeroSkillNextLevelPropertyRect nextLevelDes;

	MainUIHeroSkillBtt[] skillBtts;

	SkillEntity _currentSkill;

	public override void Show()
	{
		if (UIShow())
		{
			Render();
		}
	}

	public override void Hide()
	{
		UIHide();
	}

	public override void Init()
	{
		base.Init();

		// Inactive children are included, so hidden slots are wired too; Init must run before
		// Render, which uses skillBtts.
		skillBtts = GetComponentsInChildren<MainUIHeroSkillBtt>(true);
		for (int i = 0; i < skillBtts.Length; i++)
		{
			skillBtts[i].OnSelectEvent += OnSelectSkill;
		}
	}

	public void Render()
	{
		for (int i = 0; i < skillBtts.Length; i++)
		{
			skillBtts[i].SetSkill(MainUIHeroPanel.instance.currentHero.GetSkillAt(i));
		}

		// The static current button outlives hero changes, so its highlight and details are
		// restored. Otherwise slot 0 is selected; if that slot is empty, or is already the current
		// button, no event fires and the texts stay as they were.
		if (MainUIHeroSkillBtt.currentBtt != null && MainUIHeroSkillBtt.currentBtt.skill != null)
		{
			MainUIHeroSkillBtt.currentBtt.SelectShow(true);
			OnSelectSkill(MainUIHeroSkillBtt.currentBtt.skill);
		}
		else
		{
			skillBtts[0].Select();
		}
	}

	void OnSelectSkill(SkillEntity sEntity)
	{
		_currentSkill = sEntity;
		if (_currentSkill != null)
		{
			var skill = SkillResourceManager.GetSkill(_currentSkill.skillName);
			skillName.text = skill.GetAlias();
			skillDes.text = skill.GetDescription();


			if (skill.magicPowerMultiplier > 0)
			{
				// E.g. magic power 120 and a multiplier of 1.5 show 180; the int cast drops any
				// fraction.
				int result = (int)(MainUIHeroPanel.instance.currentHeroInstance.property.magicPower * skill.magicPowerMultiplier);
				magicPowerMul.SetValue(skill.magicPowerMultiplier + string.Empty, result.ToString());
			}
			else
			{
				magicPowerMul.Hide();
			}

			restSkillPoints.text = CharactorUtil.CalculateRestSkillPoint(MainUIHeroPanel.instance.currentHero) + string.Empty;

			if (_currentSkill.level > 0)
			{
				currentLevelDes.gameObject.SetActive(true);
				currentLevelDes.SetProperty(TextParser.Parse(skill, skill.GetCurrentLeveLDescription(), _currentSkill.level, true));
			}
			else
			{
				currentLevelDes.gameObject.SetActive(false);
			}

			// A skill with max level 0 never shows a next-level row.
			if (_currentSkill.level < skill.GetMaxLevel() && skill.GetMaxLevel() > 0)
			{
				nextLevelDes.gameObject.SetActive(true);
				// At level 0 the level-1 text uses the current-level template, and the row sits
				// under the description because the current-level row is hidden.
				if (_currentSkill.level == 0)
				{
					nextLevelDes.Set(TextParser.Parse(skill, skill.GetCurrentLeveLDescription(), 1, true), skill.CharactorLevelNeed(1));
				}
				else
				{
					nextLevelDes.Set(TextParser.Parse(skill, skill.GetNextLevelDescription(), _currentSkill.level + 1, true), skill.CharactorLevelNeed(_currentSkill.level + 1));
				}

				if (_currentSkill.level == 0)
				{
					UIUtil.UpAndDownAlign(skillDes, nextLevelDes);
				}
				else
				{
					UIUtil.UpAndDownAlign(currentLevelDes, nextLevelDes);
				}
			}
			else
			{
				nextLevelDes.gameObject.SetActive(false);
			}

		}
		else
		{
			skillName.text = string.Empty;
			skillDes.text = string.Empty;

			restSkillPoints.text = "0";

			currentLevelDes.gameObject.SetActive(false);
			nextLevelDes.gameObject.SetActive(false);
		}
	}

	public bool AddSkillPoint()
	{
		if (_currentSkill != null)
		{
			if (CharactorUtil.CalculateRestSkillPoint(MainUIHeroPanel.instance.currentHero) > 0)
			{
				var skill = SkillResourceManager.GetSkill(_currentSkill.skillName);
				if (_currentSkill.level < skill.GetMaxLevel())
				{
					// An upgrade needs a spare point, a level below max, and a hero level at least
					// the requirement of the next skill level.
					int levelNeed = skill.CharactorLevelNeed(_currentSkill.level + 1);
					if (levelNeed <= MainUIHeroPanel.instance.currentHero.level)
					{
						_currentSkill.level++;
						OnSelectSkill(_currentSkill);
						Render();
						MainUIHeroPanel.instance.RefreshHeroProperty();
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Lowering stops at 0 and, unlike adding, does not check the hero's spare points.
	/// </summary>
	public bool ReduceSkillPoint()
	{
		if (_currentSkill != null && _currentSkill != null)
		{
			if (_currentSkill.level == 0)
			{
				return false;
			}

			_currentSkill.level--;
			OnSelectSkill(_currentSkill);
			Render();
			MainUIHeroPanel.instance.RefreshHeroProperty();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Zeroes every non-null skill of the current hero and returns true only if one was above 0.
	/// The selected skill stays selected and is redrawn at level 0.
	/// </summary>
	public bool RestSkillPoint()
	{
		if (MainUIHeroPanel.instance.currentHero != null)
		{
			bool result = false;
			for (int i = 0; i < MainUIHeroPanel.instance.currentHero.skills.Count; i++)
			{
				if (MainUIHeroPanel.instance.currentHero.skills[i] != null)
				{
					if (MainUIHeroPanel.instance.currentHero.skills[i].level > 0)
					{
						MainUIHeroPanel.instance.currentHero.skills[i].level = 0;
						result = true;
					}
				}
			}

			if (result)
			{
				OnSelectSkill(_currentSkill);
				Render();
				MainUIHeroPanel.instance.RefreshHeroProperty();
			}
			return result;
		}
		return false;
	}

	public SkillEntity currentSkill
	{
		get
		{
			return _currentSkill;
		}
		set
		{
			_currentSkill = value;
		}
	}
}
