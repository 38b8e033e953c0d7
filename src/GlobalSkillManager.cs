/*
 * Keeps a shared list of aura skills active in the current scene, the player's and monsters'
 * alike, and raises OnAddOrRemoveSkillEvent when Add or Remove changes it while enable is true.
 * Update prunes destroyed skills every frame without raising the event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class GlobalSkillManager : MonoBehaviour
{
    public static GlobalSkillManager instance;

	public Action OnAddOrRemoveSkillEvent;

	private List<AuraSkill> _skills = new List<AuraSkill>();

	/// <summary>
	/// 当前环境的Skill，不完全等同于player具有的，也即当前场景中的怪物的Skill也会添加到这里
	/// </summary>
	public List<AuraSkill> skills
	{
		get{
			return _skills;
		}
	}

	void Awake()
	{
		instance = this;
	}

    public bool enable = true;

	void Update()
	{
		// Walks backwards so RemoveAt does not shift entries still to be checked; a destroyed
		// Unity object compares equal to null.
		for(int i = _skills.Count - 1 ; i >= 0 ; i --)
		{
			if(_skills[i] == null)
			{
				_skills.RemoveAt(i);
			}
		}
	}

	public void Remove(AuraSkill skill)
	{
		if(_skills.Contains(skill))
		{
			_skills.Remove(skill);
			if(enable && OnAddOrRemoveSkillEvent != null)
			{
				OnAddOrRemoveSkillEvent();
			}
		}
	}


	public void Add(AuraSkill skill)
	{
		// Duplicates and skills whose character is mirroring are not added; skill itself must be
		// non-null because skill.cha is read.
		if(!_skills.Contains(skill) && !skill.cha.iSMirroring)
		{
			_skills.Add(skill);
			if(enable && OnAddOrRemoveSkillEvent != null)
			{
				OnAddOrRemoveSkillEvent();
			}
		}
	}

	public bool Contains(AuraSkill skill)
	{
		return _skills.Contains(skill);
	}

}
