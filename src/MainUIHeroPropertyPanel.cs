/*
 * Fills the hero property panel from MainUIHeroPanel's current hero instance: name, level, the
 * three main attributes, life, armor and an attack range. int casts cut the numbers to whole
 * values. Nothing changes when there is no current instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIHeroPropertyPanel : MonoBehaviour
{
	public Text heroName;
	public Text heroLevel;
	public MainUIChaMainProperty mainProperty;

	public PropertyRect sPhyAttackDamage;
	public PropertyRect sMagicAttackDamage;
	public PropertyRect sMaxLife;
	public PropertyRect sArmor;
	public PropertyRect sStrength;
	public PropertyRect sAgility;
	public PropertyRect sIQ;

	public void Render()
	{
		BaseCharactor charactor = MainUIHeroPanel.instance.currentHeroInstance;
		if (charactor != null)
		{
			heroName.text = charactor.alias;
			heroLevel.text = charactor.property.level + string.Empty;

			sStrength.SetProperty(((int)charactor.property.strength) + string.Empty);
			sAgility.SetProperty(((int)charactor.property.agility) + string.Empty);
			sIQ.SetProperty(((int)charactor.property.intelligence) + string.Empty);

			// The range is attackPower minus and plus attackPowerWave, e.g. 50 and 5 show "45-55".
			int min = (int)(charactor.property.attackPower - charactor.property.attackPowerWave);
			int max = (int)(charactor.property.attackPower + charactor.property.attackPowerWave);
			// Only one of the physical and magic damage rows is shown, picked by the hero's normal
			// attack type.
			if (charactor.normalAttackIsMagic)
			{
				sPhyAttackDamage.gameObject.SetActive(false);
				sMagicAttackDamage.gameObject.SetActive(true);
				sMagicAttackDamage.SetProperty(min + "-" + max);
			}
			else
			{
				sPhyAttackDamage.gameObject.SetActive(true);
				sMagicAttackDamage.gameObject.SetActive(false);
				sPhyAttackDamage.SetProperty(min + "-" + max);
			}
			sMaxLife.SetProperty(((int)charactor.property.maxHealth) + string.Empty);
			sArmor.SetProperty(((int)charactor.property.armor) + string.Empty);

			mainProperty.Show(charactor.property.charactorType);
		}
	}
}
