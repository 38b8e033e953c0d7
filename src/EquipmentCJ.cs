/*
 * Main-scene-only achievement that completes when the hero currently shown in the hero panel
 * carries at least count items of the chosen rarity, Legend by default.
 */
using UnityEngine;

public class EquipmentCJ : CJItem
{
    public int count;
    public RarityType rarity = RarityType.Legend;
    void Awake()
    {
        if (!GameManager.inMainScene)
        {
            gameObject.SetActive(false);
        }
    }

    protected override bool DoCheck()
    {
        if (MainUIHeroPanel.instance != null && MainUIHeroPanel.instance.currentHero != null)
        {
            int c = 0;
            for (int i = 0; i < MainUIHeroPanel.instance.currentHero.items.Count; i++)
            {
                if (MainUIHeroPanel.instance.currentHero.items[i].GetRarity() == rarity)
                {
                    c++;
                    // Returns as soon as the tally reaches count; even with count at 0 or below,
                    // one matching item is still needed.
                    if (c >= count)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
}
