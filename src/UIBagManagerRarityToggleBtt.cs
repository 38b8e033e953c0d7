/*
 * Binds one rarity toggle to whether that rarity is in the archive's shared sell/decompose rarity
 * list, and labels and colours it by rarity.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIBagManagerRarityToggleBtt : MonoBehaviour
{
    private Toggle _toggle;
    public Text label;
    public RarityType rarity;
    void Awake()
    {
        _toggle = GetComponent<Toggle>();
        _toggle.onValueChanged.AddListener(OnValueChange);
    }
    void OnEnable()
    {
        bool hasRarity = GameManager.archive.otherData.lastSellSets.Contains(rarity);
        // Setting isOn here can fire OnValueChange, which only confirms the state just read, so
        // syncing never edits the list.
        _toggle.isOn = hasRarity;
        label.text = ItemInitUtil.GetDescription(rarity);
        label.color = ItemInitUtil.GetColor(rarity);
    }
    void OnValueChange(bool value)
    {
        if (value)
        {
            // The Contains checks keep each rarity in the list at most once.
            if (!GameManager.archive.otherData.lastSellSets.Contains(rarity))
            {
                GameManager.archive.otherData.lastSellSets.Add(rarity);
            }
        }
        else
        {
            if (GameManager.archive.otherData.lastSellSets.Contains(rarity))
            {
                GameManager.archive.otherData.lastSellSets.Remove(rarity);
            }
        }
    }
}
