/*
 * Serializable pair of an item id and its money amount.
 */
using UnityEngine;

[System.Serializable]
public class PayMoneyEntity
{
	public string id;

	public float money;
}
