/*
 * Serializable entry that pairs an ItemDrop with an extra drop rate and five per-rarity enable
 * flags.
 */
using System;

[Serializable]
public class ItemRarityEnable : BaseEntity
{
    public ItemDrop  itemDrop;
    public float additonDropRate = 0;
    public bool[] rarityEnables = new bool[5];
    /// <summary>
    /// The clone shares the same itemDrop reference but gets its own rarityEnables array, so
    /// changing flags on the clone leaves the source as it is.
    /// </summary>
    public ItemRarityEnable Clone()
    {
        ItemRarityEnable clo = new ItemRarityEnable();
        clo.itemDrop = this.itemDrop;
        clo.additonDropRate = this.additonDropRate;
        clo.rarityEnables = new bool[this.rarityEnables.Length];
        for(int i=0;i< this.rarityEnables.Length;i++)
        {
            clo.rarityEnables[i] = this.rarityEnables[i];
        }
        return clo;
    }
}
