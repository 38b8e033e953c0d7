/*
 * Holds the tunable constants of the star-upgrade formula and evaluates it. CalUPStarChance picks
 * r from the star rarity and plugs in the equipment level and current star count. It returns the
 * result scaled to a percentage.
 */
using UnityEngine;

// 装备升星说明，升级成功加一星，最小星数为0，最大星数为5，5星装备不再升级
// 装备升星机率公式(不是百分比):
// x表示物品等级,s表示当前星数，a,b,c,n为常数，r为星各稀有度对应的常数
// (1-a*x/(b+a*x))*((r+(1-r)/c^s)/n^s)
public class ItemUpConfig : MonoBehaviour{
	public bool debug = false;

	// 升星公式参数
	// 装备升星机率公式(不是百分比):
	// x表示物品等级,s表示当前星数，a,b,c,n为常数，r为星各稀有度对应的常数
	// (1-a*x/(b+a*x))*((r+(1-r)/c^s)/n^s)
	[Header("装备升星说明，升级成功加一星，最小星数为0，最大星数为5，5星装备不再升级:",  order=0)]
	[Header("装备升星机率公式(不是百分比):", order = 1)]
	[Header("x表示物品等级,s表示当前星数，a,b,c,n为常数，r为星各稀有度对应的常数")]
	[Header("(1-a*x*/(b+a*x))*((r+(1-r)/c^s)/n^s)", order = 3)]
	public float a = 1;
	public float b = 1;
	public float c = 1;
	public float n = 1;
	public float rCommon = 1;
	public float rFine = 1;
	public float rGreat = 1;
	public float rEpic = 1;
	public float rLegend = 1;

	// 根据星的等级(橙,紫...)和装备等级，本身星数，计算升到下一级的机率，返回机率百分比
	public float CalUPStarChance(RarityType starRarity, RarityType equipmentRarity, int currentStarCount, int equipmentLevel){
		float chance = 0f;
		float r = 0;
		// The integer level and star count are promoted to float by the float constants in the
		// formula.
		int x = equipmentLevel;
		int s = currentStarCount;

		// Any rarity not matched earlier, including Legend, falls through to rLegend.
		if(starRarity == RarityType.Common){
			r = rCommon;
		} else if(starRarity == RarityType.Fine){
			r = rFine;
		} else if(starRarity == RarityType.Great){
			r = rGreat;
		} else if(starRarity == RarityType.Epic){
			r = rEpic;
		} else{
			r = rLegend;
		}

		// Example: a=0.1, b=1, x=10 gives 1-1/2=0.5. Then r=0.5, c=2, s=1 gives 0.5+0.5/2=0.75,
		// and dividing by n=1.5 gives 0.5. So 0.5*0.5*100 = 25 percent. A higher level shrinks the
		// first factor; with c and n above 1, more stars shrink the second.
		chance = (1 - a * x / (b + a * x)) * ((r + (1 - r) / Mathf.Pow(c, s)) / Mathf.Pow(n, s)) * 100;
		Debug.Log("升星机率：" + chance);
		return chance;
	}
}
