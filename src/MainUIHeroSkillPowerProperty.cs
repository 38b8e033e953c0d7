/*
 * Shows a skill's magic power multiplier and its damage, with the damage built from the localized
 * text under magicPowerValueKey.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIHeroSkillPowerProperty : MonoBehaviour
{
	public Text magicPowerMul;
	public Text damage;

	public string damageParam = "${value}";
	public string magicPowerValueKey = "hero.skill.magicPower";

	public void SetValue(string magicPowerMulValue, string damageValue)
	{
		gameObject.SetActive(true);

		// Every "${value}" in the localized text becomes damageValue.
		var dmg = LanguageUtil.GetUIValue(magicPowerValueKey).Replace(damageParam, damageValue);
		damage.text = dmg;
		magicPowerMul.text = magicPowerMulValue;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
