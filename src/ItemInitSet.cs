/*
 * Central inspector-configured settings for items: rarity colors and names, border and attack-type
 * tint colors, display-name and icon tables, pickup sound, star bonus multipliers, drop-formula
 * coefficients and cost multipliers. Each lookup method scans its table in order and returns the
 * first entry whose key matches. The name lookups fall back to the enum's own name, and the icon
 * lookup falls back to null, so a missing table entry still gives a result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/**
 * 物品基本设置类
 */

public class ItemInitSet : MonoBehaviour
{
	[Tooltip("如果是debug模式，则每次调用都会更新")]
	public bool debug = false; //debug模式
	
	public Color noneShaderColor; //无星级shader颜色
	public Color commonShaderColor; //普通
	public Color fineShaderColor; //精良
	public Color greatShaderColor; //优秀
	public Color epicShaderColor; //史诗
	public Color legendShaderColor; //传说
	[Header("特殊装备shader颜色")]
	public Color specialShaderColor;//特殊
	[Header("特殊装备颜色")]
	public Color specialColor; //特殊
	
	[Space(10)]
	public string commonName; //普通
	public Color commonColor; //普通颜色
	public string fineName; //精良
	public Color fineColor; //精良颜色
	public string greatName; //优秀
	public Color greatColor; //优秀颜色
	public string epicName; //史诗
	public Color epicColor; //史诗颜色
	public string legendName; //传说
	public Color legendColor; //传说颜色
	
	[Header("当前英雄可使用装备边框颜色",order=0)]
	public Color tintNormalColor = Color.black;
	[Header("当前英雄不可使用装备边框颜色",order=0)]
	public Color tintCantUseColor = Color.red;
	
	[Header("当前英雄可使用装备提示类型颜色",order=0)]
	public Color attackTypeRightColor;
	[Space(10,order=0)]
	[Header("当前英雄不可使用装备提示类型颜色",order=1)]
	public Color attackTypeErrorColor = Color.red;
	
	[Space(10,order=0)]
	public Color suitColor; //套装颜色
	
	public List<ChaTypeShowName> chaTypeShowNames = new List<ChaTypeShowName>();
	
	public List<AttackTypeShowName> attackTypeShowNames = new List<AttackTypeShowName>();
	
	public List<ItemTypeShowName> typeShowNames = new List<ItemTypeShowName>();
	
	public List<ItemTypeIcon> typeIcons = new List<ItemTypeIcon>();
	
	public List<PropertyShowName> pShowNames = new List<PropertyShowName>();
	
	[Tooltip("物品拾取的声音")]
	public SoundData pickUpSound;
	
	[Header("装备星星属性加成系数，额外提供的属性")]
	[Space(10,order=0)]
	public float oneStarPropertyAddMul = 0.1f; //1星星加成系数
	public float towStarPropertyAddMul = 0.2f; //2星星加成系数
	public float threeStarProperAddtyMul = 0.3f; //3星星加成系数
	public float fourStarPropertyAddMul = 0.4f; //4星星加成系数
	public float fiveStarPropertyAddMul = 0.5f; //5星星加成系数
	
	/// <summary>
	/// Following the header formula, with starDropA 0, starDropB 0.01, starDropC 0.1 and a level-10
	/// boss, the factor would be (0 + 0.1 + 0.1) * 2 = 0.4; with the default zero coefficients it
	/// is 0.
	/// </summary>
	[Header("星星掉率加成系数公式(x表示死亡角色等级,starDropBossMul当角色为boss时才计算):",order=1)]
	[Header("(starDropA*x*x+starDropB*x+starDropC)*starDropBossMul",order=1)]
	[Space(10,order=0)]
	public float starDropA = 0; //角色等级掉星星公式系数
	public float starDropB = 0; //角色等级掉星星公式系数
	public float starDropC = 0; //角色等级掉星星公式系数
	public float starDropBossMul = 2; //Boss角色掉星星概率
	
	[Header("全局灵魂石掉落概率，百分比")]
	[Space(10,order=0)]
	public float globalSoulDropRate = 0.01f; //灵魂石掉落几率，百分比
	
	/// <summary>
	/// Same shape as the star formula; with the default zero coefficients the result is 0 whatever
	/// the level or boss multiplier.
	/// </summary>
	[Header("灵魂石掉率加成系数公式(x表示死亡角色等级,soulDropBossMul当角色为boss时才计算):",order=1)]
	[Header("(soulDropA*x*x+soulDropB*x+soulDropC)*soulDropBossMul",order=1)]
	[Space(10,order=0)]
	public float soulDropA = 0; //角色等级掉灵魂石公式系数
	public float soulDropB = 0; //角色等级掉灵魂石公式系数
	public float soulDropC = 0; //角色等级掉灵魂石公式系数
	public float soulDropBossMul = 2; //Boss角色掉落灵魂石概率
		
	public ItemCostEntity itemCostMul = new ItemCostEntity(); //物品花费金币计算系数
	
	
	/**
	 * 根据属性类型获取属性显示的名称
	 */
	public string GetPropertyShowName(PropertyType pType)
	{
		// The first entry with this property wins, so later duplicate entries are never shown; an
		// unmatched type shows its enum name.
		for (int i = 0; i < pShowNames.Count; i++)
		{
			if (pShowNames[i].property == pType)
			{
				return pShowNames[i].showName;
			}
		}
		return pType.ToString();
	}

	
	/**
	 * 根据类型获取名称
	 * @echo string 
	 */
	public string GetTypeShowName(ItemType type)
	{
		// Same first-match rule; unlisted item types show their enum name.
		for (int i = 0; i < typeShowNames.Count; i++)
		{
			if (typeShowNames[i].type == type)
			{
				return typeShowNames[i].showName;
			}
		}
		return type.ToString();
	}
	
	/**
	 * 根据类型获取类型图标
	 * @echo Sprite | null 
	 */
	public Sprite GetTypeIcon(ItemType type)
	{
		// Unlike the name lookups there is no fallback: callers get null when no icon is
		// configured for the type.
		for (int i = 0; i < typeIcons.Count; i++)
		{
			if (typeIcons[i].type == type)
			{
				return typeIcons[i].icon;
			}
		}
		return null;
	}
	
	/**
	 * 根据攻击类型返回名称
	 */
	public string GetAttackTypeShowName(AttackType attackType)
	{
		// First match by attack type, falling back to the enum name.
		for (int i = 0; i < attackTypeShowNames.Count; i++)
		{
			if (attackTypeShowNames[i].attackType == attackType)
			{
				return attackTypeShowNames[i].showName;
			}
		}
		return attackType.ToString();
	}
	
	/**
	 * 根据角色类型获取显示名称
	 */
	public string GetChaTypeShowName(CharactorType chaType)
	{
		// First match by character type, falling back to the enum name.
		for (int i = 0; i < chaTypeShowNames.Count; i++)
		{
			if (chaTypeShowNames[i].chaType == chaType)
			{
				return chaTypeShowNames[i].showName;
			}
		}
		return chaType.ToString();
	}
	
	/// <summary>
	/// Maps 1 to 5 stars to their configured multiplier; 0, negative counts and anything above 5
	/// all give 0, e.g. 7 stars returns 0, not the five-star value.
	/// </summary>
	public float GetStarPropertyAdditionMul(int starCount){
    	float mul = 0;
    	
    	if(starCount == 0){
    		mul = 0;	//没有星星，加成额度为0
    	}else if(starCount == 1){
    		mul = oneStarPropertyAddMul;
    	}else if(starCount==2){
    		mul = towStarPropertyAddMul;
    	}else if(starCount==3){
    		mul = threeStarProperAddtyMul;
    	}else if(starCount==4){
    		mul = fourStarPropertyAddMul;
    	}else if(starCount==5){
    		mul = fiveStarPropertyAddMul;
    	}
    	return mul;
    }
}

/**
 * 属性显示名称
 */
[Serializable]
public class PropertyShowName
{
	/// <summary>
	/// One row of pShowNames; several rows may share a property, but only the first is used.
	/// </summary>
	public PropertyType property;
	public string showName;
}

/**
 * 物品类型显示名称
 */
[Serializable]
public class ItemTypeShowName
{
	public ItemType type;
	public string showName;
}

/**
 * 攻击类型显示名称
 */
[Serializable]
public class AttackTypeShowName
{
	public AttackType attackType;
	public string showName;
}

/**
 * 角色类型显示名称
 */
[Serializable]
public class ChaTypeShowName
{
	public CharactorType chaType;
	public string showName;
}

/**
 * 物品类型图标
 */
[Serializable]
public class ItemTypeIcon
{
	/// <summary>
	/// Icon per item type used by GetTypeIcon; a row with no sprite gives null, just like a missing
	/// row.
	/// </summary>
	public ItemType type;
	public Sprite icon;
}
