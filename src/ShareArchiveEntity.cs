/*
 * Converts the player's shared progress to and from a GameArchiveEntity and can emit it as an
 * encoded JSON string. InitByOldArchive pulls values out of the old archive and InitOldArchive
 * writes them back. Each one hands the nested extra data to ShareArchiveOtherEntity in the same
 * direction.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShareArchiveEntity : BaseEntity
{
	public long totalBuyDiamond;
	public int level;
	public int score;
	public float goldPA;
	public float diamondPA;
	public float expPA;
	public float scorePA;
	public float dropPA;
	public long gold;
	public long diamond;
	public int phyPower;
	public int magicBean;
	public List<string> pets = new List<string>();
	public BagEntity bag = new BagEntity();
	public StoreEntity store = new StoreEntity();
    public CJArchive cj = new CJArchive();
	public ShareArchiveOtherEntity otherData = new ShareArchiveOtherEntity();

	public void InitByOldArchive(GameArchiveEntity oldArchive)
	{
		totalBuyDiamond = oldArchive.totalBuyDiamond;
		// pets and store are assigned, not copied, so both archives share one instance afterward
		// and a change through either is seen by both.
		pets = oldArchive.pets;
		level = oldArchive.level;
		score = oldArchive.score;
		goldPA = oldArchive.goldPA;
		diamondPA = oldArchive.diamondPA;
		expPA = oldArchive.expPA;
		scorePA = oldArchive.scorePA;
		dropPA = oldArchive.dropPA;
		// Gold, diamonds, energy and beans are read through the old archive's accessor methods
		// rather than its fields.
		gold = oldArchive.GetGold();
		diamond = oldArchive.GetDiamond();
		phyPower = oldArchive.GetPhyPower();
		magicBean = oldArchive.GetPhowerBean();
		bag = oldArchive.bag;
		store = oldArchive.store;
		cj = oldArchive.cj;
		otherData.InitByOldArchive(oldArchive);
	}

	public void InitOldArchive(ref GameArchiveEntity oldArchive)
	{
		oldArchive.totalBuyDiamond = totalBuyDiamond;
		oldArchive.pets = pets;
		oldArchive.level = level;
		oldArchive.score = score;
		oldArchive.goldPA = goldPA;
		oldArchive.diamondPA = diamondPA;
		oldArchive.expPA = expPA;
		oldArchive.scorePA = scorePA;
		oldArchive.dropPA = dropPA;
		oldArchive.SetGold(gold);
		oldArchive.SetDiamond(diamond);
		oldArchive.SetPhyPower(phyPower);
		oldArchive.SetPowerBean(magicBean);
		oldArchive.bag = bag;
		oldArchive.cj = cj;
		oldArchive.store = store;
		otherData.InitOldArchive(ref oldArchive);
	}

	public string ToEncodeStr()
	{
		// Serializes this whole object to JSON, nested data included, before passing the text to
		// SecurityUtil.EncodeConst.
		return SecurityUtil.EncodeConst(JsonUtil.SerializeObject(this));
	}
}
