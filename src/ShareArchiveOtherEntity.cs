/*
 * Carries the settings, guide flags, unlock lists, and sign-in and usage records that move between
 * the shared archive and GameArchiveEntity.otherData. Most fields are copied one to one in both
 * directions. Hero and player-skill unlocks are different: they are stored here as name lists and
 * turned back into locked flags on the old archive's entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ShareArchiveOtherEntity : BaseEntity
{
	public string currentPet;
	public bool hasCommented;
	public string username;
	public int nextCommentTime;
	public int[] bs;
	public List<RarityType> lastSellSets = new List<RarityType>();
	public bool finishGuid;
	public IntroductionEntity guid = new IntroductionEntity();
	public bool finishUIGuid;
	public bool globalBgMusicMute;
	public bool globalSoundMute;
	public bool noNumbers;
	public bool autoRestar;
	public int petStatus;
	public bool cheat;
	public List<string> unLockedHeros = new List<string>();
	public List<string> unLockedPSkills = new List<string>();

	public SignDataEntity signData = new SignDataEntity();
	public UseRecordEntity record = new UseRecordEntity();

	/// <summary>
	/// Copies scalar fields and assigns references such as lastSellSets, bs, guid, signData and
	/// record, so both archives share those objects afterward. username is not read from the old
	/// archive.
	/// </summary>
	public void InitByOldArchive(GameArchiveEntity oldArchive)
	{
		lastSellSets = oldArchive.otherData.lastSellSets;
		currentPet = oldArchive.otherData.currentPet;
		cheat = oldArchive.otherData.cheat;
		petStatus = oldArchive.otherData.petStatus;
		hasCommented = oldArchive.otherData.hasCommented;
		nextCommentTime = oldArchive.otherData.nextCommentTime;
		bs = oldArchive.otherData.bs;
		finishGuid = oldArchive.otherData.finishGuid;
		finishUIGuid = oldArchive.otherData.finishUIGuid;
		guid = oldArchive.otherData.guid;
		globalBgMusicMute = oldArchive.otherData.globalBgMusicMute;
		globalSoundMute = oldArchive.otherData.globalSoundMute;
		noNumbers = oldArchive.otherData.noNumbers;
		autoRestar = oldArchive.otherData.autoRestar;
		// The list is cleared first so a repeated call rebuilds it instead of appending
		// duplicates. Example: heros A locked, B unlocked and C unlocked give ["B", "C"].
		unLockedHeros.Clear();
		for (int i = 0; i < oldArchive.heros.Count; i++)
		{
			if (!oldArchive.heros[i].locked)
			{
				unLockedHeros.Add(oldArchive.heros[i].heroName);
			}
		}
		unLockedPSkills.Clear();
		for (int i = 0; i < oldArchive.playerSkills.Count; i++)
		{
			if (!oldArchive.playerSkills[i].locked)
			{
				unLockedPSkills.Add(oldArchive.playerSkills[i].skillName);
			}
		}
		signData = oldArchive.otherData.signData;
		record = oldArchive.otherData.record;
	}

	public void InitOldArchive(ref GameArchiveEntity oldArchive)
	{
		oldArchive.otherData.lastSellSets = lastSellSets;
		oldArchive.otherData.currentPet = currentPet;
		oldArchive.otherData.cheat = cheat;
		oldArchive.otherData.petStatus = petStatus;
		oldArchive.otherData.hasCommented = hasCommented;
		oldArchive.otherData.nextCommentTime = nextCommentTime;
		oldArchive.otherData.bs = bs;
		oldArchive.otherData.finishGuid = finishGuid;
		oldArchive.otherData.finishUIGuid = finishUIGuid;
		oldArchive.otherData.guid = guid;
		oldArchive.otherData.globalBgMusicMute = globalBgMusicMute;
		oldArchive.otherData.globalSoundMute = globalSoundMute;
		oldArchive.otherData.noNumbers = noNumbers;
		oldArchive.otherData.autoRestar = autoRestar;
		// This loop only unlocks. Each name here sets locked to false on the first hero with that
		// name. Heroes absent from the list keep their current flag, and unknown names are
		// ignored. Example: the list ["B"] applied to heros A and B leaves A as it was.
		for (int i = 0; i < unLockedHeros.Count; i++)
		{
			for (int j = 0; j < oldArchive.heros.Count; j++)
			{
				if (unLockedHeros[i] == oldArchive.heros[j].heroName)
				{
					oldArchive.heros[j].locked = false;
					break;
				}
			}
		}

		// Player skills follow the same rules as heroes: they are only unlocked, and only the
		// first entry with a matching name changes.
		for (int i = 0; i < unLockedPSkills.Count; i++)
		{
			for (int j = 0; j < oldArchive.playerSkills.Count; j++)
			{
				if (unLockedPSkills[i] == oldArchive.playerSkills[j].skillName)
				{
					oldArchive.playerSkills[j].locked = false;
					break;
				}
			}
		}

		oldArchive.otherData.signData = signData;
		oldArchive.otherData.record = record;
	}
}
