/*
 * Inspector-edited component holding a list of item rarity drop settings.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * 道具设置
 */
public class ItemDropSet : MonoBehaviour
{

	public List<ItemRarityEnable> items = new List<ItemRarityEnable> ();
}
