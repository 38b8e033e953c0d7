/*
 * Static facade that forwards rarity descriptions and colors, plus the special and suit colors, to
 * ItemInitUtil.
 */
using UnityEngine;

public class RarityTypeUtil {

	public RarityTypeUtil(){}

	public static string GetDescription(RarityType type) {
    	return ItemInitUtil.GetDescription(type);
    } 

    // 通用物品转化为各种等级的颜色
    public static Color GetColor(RarityType type){
    	return ItemInitUtil.GetColor(type);
    }
    public static Color GetSpecialColor(){
    	return ItemInitUtil.getSpecialColor();
    }

	public static Color GetSuitColor(){
		return ItemInitUtil.GetSuitColor();
	}
}
