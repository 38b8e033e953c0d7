/*
 * Counts purchases and upgrade actions as plain int and long counters, each starting at zero.
 */
using System;

[Serializable]
public class UseRecordEntity
{
	public int buySmallExpDrug;
	public int buyBigExpDrug;
	public int buyItemUseDiamond;
	public int buyPhyPower;
	public int buyGold;
	public int buyMagicBean;
	public int buyEFBReel;

	public int shopRefresh;
	public int gamble;
	public int upStar;
	public int upGem;
	public int upPosy;
	public int fusion;
	public int decompose;
	public int posyItemCount;

	public long ud;
	public long gd;
	public int breel;
	public int gxy;
	public int gcq;
	public int fbs;
}
