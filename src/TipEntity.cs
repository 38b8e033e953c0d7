/*
 * Tracks hero and player-skill names as duplicate-free lists: adding skips a name already present,
 * and removing skips a missing one.
 */
using System;
using System.Collections.Generic;

public class TipEntity
{
	public List<string> heros;
	public List<string> pSkills;

	/// <summary>
	/// Both lists are created here, so the add and remove methods never see null.
	/// </summary>
	public TipEntity()
	{
		heros = new List<string>();
		pSkills = new List<string>();
	}

	public void AddHero(string heroName)
	{
		if (!heros.Contains(heroName))
		{
			heros.Add(heroName);
		}
	}

	public void RemoveHero(string heroName)
	{
		if (heros.Contains(heroName))
		{
			heros.Remove(heroName);
		}
	}

	public void AddPSkill(string pSkillName)
	{
		if (!pSkills.Contains(pSkillName))
		{
			pSkills.Add(pSkillName);
		}
	}

	public void RemovePSkill(string pSkillName)
	{
		if (pSkills.Contains(pSkillName))
		{
			pSkills.Remove(pSkillName);
		}
	}
}
