/*
 * Fills a battle UI panel with one character's stats and skill icons. A caller first stores the
 * character with SetHero, and then ShowHeroInfo turns the panel on and writes each stat into its
 * PropertyRect row. The damage label is chosen by whether the character's normal attack is magic.
 * Hide only turns the GameObject off, and nothing is shown while no character is set.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战斗中设置回合中用于显示英雄详细的面板
/// </summary>
public class BHeroInfoPanel : MonoBehaviour {

    /// <summary>
    /// Kept out of serialized scene data, so it holds a value only after SetHero assigns it at
    /// runtime.
    /// </summary>
    [System.NonSerialized]
    public BaseCharactor hero;          //当前显示的英雄;

    public Text heroName;               //英雄名称文本
    public Image[] skillIcons;          //英雄技能icon图片
    public PropertyRect maxLife;    //英雄生命值格式
    public PropertyRect damage; //英雄伤害显示的格式
    public PropertyRect attacksPerSecond;   //英雄攻速显示的格式
    public PropertyRect defense;    //英雄物防显示的格式
    public PropertyRect magicPower;    //魔法强度显示的格式
    public PropertyRect magicResitence;    //魔法防御力显示的格式
    public PropertyRect critChance; //英雄暴击率显示的格式
    public PropertyRect critDamageMul;  //英雄暴击伤害百分比显示的格式
    public PropertyRect lifeSteal;  //英雄生命偷取显示的格式
    /// <summary>
    /// Localization keys passed to LanguageUtil.GetUIValue to label the damage row, one for
    /// physical and one for magic normal attacks.
    /// </summary>
    public string phyAttckLableKey = "p.phyAttackPower";
    public string magicAttackLableKey = "p.magicAttackPowe";

    public void SetHero(BaseCharactor newHero)
    {
        // Only stores the reference; the panel is not redrawn until ShowHeroInfo runs.
        hero = newHero;
    }

    public void ShowHeroInfo()
    {
        if (hero != null)
        {
            gameObject.SetActive(true);
            // Damage is shown as the range attackPower minus and plus attackPowerWave, and the int
            // casts truncate toward zero; for example 100 and 12.5 give 87.5 and 112.5, shown as
            // "87-112".
            int mindamage = (int)(hero.property.attackPower - hero.property.attackPowerWave);
            int maxdamage = (int)(hero.property.attackPower + hero.property.attackPowerWave);

            if (hero.normalAttackIsMagic)
                damage.SetProperty(LanguageUtil.GetUIValue(magicAttackLableKey), mindamage + "-" + maxdamage);
            else
                damage.SetProperty(LanguageUtil.GetUIValue(phyAttckLableKey), mindamage + "-" + maxdamage);

            // Attack speed, crit chance, crit damage and recoverHPS keep one decimal through
            // Math.Round, while the remaining stats below are truncated to whole numbers by int
            // casts.
            attacksPerSecond.SetProperty(System.Math.Round(hero.property.attackSpeed, 1) + "");
            critChance.SetProperty(System.Math.Round(hero.property.crit, 1) + "%");
            critDamageMul.SetProperty(System.Math.Round(hero.property.critAttackPercent, 1) + "%");
            maxLife.SetProperty((int)hero.property.maxHealth + "");
            lifeSteal.SetProperty(System.Math.Round(hero.property.recoverHPS, 1) + "");
            defense.SetProperty((int)hero.property.armor + "");
            magicPower.SetProperty((int)hero.property.magicPower + "");
            magicResitence.SetProperty((int)hero.property.magicResistance + "");
            heroName.text = hero.GetAlias();

            // Icon slot i shows the skill at index i, and any slot where GetSkillAt returns null
            // is hidden rather than left showing an older sprite.
            for (int i = 0; i < skillIcons.Length; i++)
            {
                ABaseSkill skill = hero.skillManager.GetSkillAt(i);

                if (skill != null)
                {
                    skillIcons[i].gameObject.SetActive(true);
                    skillIcons[i].sprite = skill.icon;
                }
                else
                {
                    skillIcons[i].gameObject.SetActive(false);
                }
            }
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
