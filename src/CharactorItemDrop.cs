/*
 * Serializable grouping of a maximum count, a drop-rate multiplier and an ItemBag of candidate
 * items for a character.
 */
using System;
using UnityEngine;

[Serializable]
public class CharactorItemDrop
{
    public int maxCount;
    public float dropRateMul;
    public ItemBag itemBag;
}
