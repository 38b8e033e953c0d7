/*
 * One skill slot button. A static current button keeps one slot highlighted across all instances,
 * and selecting a new slot that holds a skill sends that skill through OnSelectEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainUIHeroSkillBtt : MonoBehaviour, IPointerClickHandler
{
	public Text level;
	public Image icon;
	public GameObject lightBorder;

	public SoundData clickSound;
	public SoundData noClickSound;

	public System.Action<SkillEntity> OnSelectEvent;

	SkillEntity _skillEntity;

	static MainUIHeroSkillBtt _currentBtt;

	public void OnPointerClick(PointerEventData eventData)
	{
		Select();
	}

	public void Select()
	{
		// An empty slot only plays noClickSound and can't become selected.
		if (_skillEntity != null)
		{
			GlobalSoundManager.instance.PlaySound(clickSound);

			// Reselecting the current slot plays the sound but raises no event.
			if (_currentBtt != this)
			{
				if (_currentBtt != null)
				{
					_currentBtt.SelectShow(false);
				}
				SelectShow(true);
				_currentBtt = this;

				if (OnSelectEvent != null)
				{
					OnSelectEvent(_skillEntity);
				}
			}
		}
		else
		{
			GlobalSoundManager.instance.PlaySound(noClickSound);
		}
	}

	/// <summary>
	/// A null skill hides the icon and shows level 0. Otherwise the icon comes from
	/// SkillResourceManager by skill name.
	/// </summary>
	public void SetSkill(SkillEntity newSkill)
	{
		_skillEntity = newSkill;
		if (_skillEntity != null)
		{
			var skillBase = SkillResourceManager.GetSkill(_skillEntity.skillName);
			icon.gameObject.SetActive(true);
			icon.sprite = skillBase.icon;
			level.text = _skillEntity.level + string.Empty;
		}
		else
		{
			icon.gameObject.SetActive(false);
			level.text = "0";
		}
	}

	public static MainUIHeroSkillBtt currentBtt
	{
		get
		{
			return _currentBtt;
		}
	}

	public void SelectShow(bool show)
	{
		if (show)
		{
			lightBorder.SetActive(true);
		}
		else
		{
			lightBorder.SetActive(false);
		}
	}

	public SkillEntity skill
	{
		get
		{
			return _skillEntity;
		}
	}
}
