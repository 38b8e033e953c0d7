/*
 * Level-range button of the mystic shop. Selecting it deselects the previous button, makes this
 * one the shop's currentLevelBtt and calls SelectShop with its levelIndex.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 神秘商店中的4钟等级段选择按钮
/// </summary>
public class MainUIMysticShopLevelTypeBtt : MonoBehaviour, IPointerClickHandler
{
    public SoundData clickDownSound;
    public SoundData clickSameBttSound;

    public GameObject lightBorder;

    public MainUIMysticShop shopPanel;
    public int levelIndex;
    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicking the already selected button only plays a different sound; a click cannot clear
        // the selection.
        if(shopPanel.currentLevelBtt != this)
        {
            Select(true);
            GlobalSoundManager.instance.PlaySound(clickDownSound);
        }
        else
        {
            GlobalSoundManager.instance.PlaySound(clickSameBttSound);
        }
    }

    public void Select(bool select)
    {
        if(select)
        {
            if (shopPanel.currentLevelBtt != null)
            {
                shopPanel.currentLevelBtt.Select(false);
            }
            lightBorder.SetActive(true);
            shopPanel.currentLevelBtt = this;
            shopPanel.SelectShop(levelIndex);
        }
        else
        {
            // During a switch the old button is deselected while still current, so the selection
            // becomes null briefly before the new button takes it.
            if(shopPanel.currentLevelBtt == this)
            {
                shopPanel.currentLevelBtt = null;
            }
            lightBorder.SetActive(false);
        } 
    }
}
