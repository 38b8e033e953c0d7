/*
 * Fills the detailed hero stat sheet from the property block of the hero instance shown in
 * MainUIHeroPanel. Render reads every value afresh and returns early while the panel is inactive
 * in the hierarchy, so Show activates the panel before rendering. Whole-number stats are truncated
 * to int, rate-like stats are rounded to one decimal, and some gain a percent sign.
 */
using UnityEngine;

public class MainUIHeroDetailPropertyPanel : MonoBehaviour 
{
    public PropertyRect strength;
    public PropertyRect agility;
    public PropertyRect intelligence;
    public PropertyRect phyAttackPower;
    public PropertyRect magicAttackPower;
    public PropertyRect attackSpeed;
    public PropertyRect critRate;
    public PropertyRect critAttackMul;
    public PropertyRect moveSpeed;
    public PropertyRect hp;
    public PropertyRect recoverHPS;
    public PropertyRect armor;
    public PropertyRect magicPower;
    public PropertyRect magicResistance;
    public PropertyRect phyDamageReduce;
    public PropertyRect magicDamageReduce;
    public PropertyRect phyDodge;
    public PropertyRect magicDodge;
    public PropertyRect damageBonus;
    public PropertyRect damageReduction;
    public  void Render()
    {
        // An inactive panel skips the work; Show sets it active and renders again, so the values
        // are current once visible.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        BaseCharactor heroIns = MainUIHeroPanel.instance.currentHeroInstance;
        if (heroIns != null)
        {
            strength.SetProperty(((int)(heroIns.property.strength)) + string.Empty);
            agility.SetProperty(((int)(heroIns.property.agility)) + string.Empty);
            intelligence.SetProperty(((int)(heroIns.property.intelligence)) + string.Empty);


            // Attack is shown as a range around attackPower; e.g. attackPower 100 with wave 15
            // gives "85-115". The int casts truncate toward zero.
            int aPLocalMin = (int)(heroIns.property.attackPower - heroIns.property.attackPowerWave);
            int aPLocalMax = (int)(heroIns.property.attackPower + heroIns.property.attackPowerWave);
            string aPLocalShow = aPLocalMin + "-" + aPLocalMax;
            
            
            // Only one of the physical and magic attack rows is visible, chosen by whether the
            // hero's normal attack is magic; the visible row gets the range text.
            if (heroIns.normalAttackIsMagic)
            {
                phyAttackPower.gameObject.SetActive(false);
                magicAttackPower.gameObject.SetActive(true);
                magicAttackPower.SetProperty(aPLocalShow);
            }
            else
            {
                phyAttackPower.gameObject.SetActive(true); 
                magicAttackPower.gameObject.SetActive(false);
                phyAttackPower.SetProperty(aPLocalShow);
            }
            attackSpeed.SetProperty(System.Math.Round(heroIns.property.attackSpeed, 1) + string.Empty);
            critRate.SetProperty(System.Math.Round(heroIns.property.crit, 1) + "%");
            critAttackMul.SetProperty(System.Math.Round(heroIns.property.critAttackPercent, 1) + "%");
            moveSpeed.SetProperty(System.Math.Round(heroIns.property.moveSpeed, 1) + string.Empty);
            hp.SetProperty(((int)(heroIns.property.maxHealth)) + string.Empty);
            recoverHPS.SetProperty(System.Math.Round(heroIns.property.recoverHPS, 1) + string.Empty);
            armor.SetProperty(((int)(heroIns.property.armor)) + string.Empty);
            magicPower.SetProperty(((int)(heroIns.property.magicPower)) + string.Empty);
            magicResistance.SetProperty(((int)(heroIns.property.magicResistance)) + string.Empty);
            // Damage reduction is stored as a fraction and scaled to percent, e.g. 0.1234 shows as
            // "12.3%"; the dodge, crit and bonus values are shown as stored, only rounded.
            phyDamageReduce.SetProperty(System.Math.Round(heroIns.property.phyDamageReduce * 100, 1) + "%");
            magicDamageReduce.SetProperty(System.Math.Round(heroIns.property.magicDamageReduce * 100, 1) + "%");
            phyDodge.SetProperty(System.Math.Round(heroIns.property.phyDodge, 1) + "%");
            magicDodge.SetProperty(System.Math.Round(heroIns.property.magicDodge, 1) + "%");
            damageBonus.SetProperty(System.Math.Round(heroIns.property.damageBonus, 1) + "%");
            damageReduction.SetProperty(System.Math.Round(heroIns.property.damageReduction, 1) + "%");
            
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
        Render();
    }
}
