/*
 * Tab button that switches the shop panel between its item lists. The shop panel holds the
 * selected tab in currentLevelBtt. Selecting a tab first deselects the previous one, then lights
 * this border and tells the panel to show the list at shopIndex.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainUIShopLevelTypeBtt : MonoBehaviour, IPointerClickHandler
{
    public SoundData clickDownSound;
    public SoundData clickSameBttSound;
    public GameObject lightBorder;
    public MainUIShopPanel shopPanel;
    public int shopIndex;

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicking the tab that is already selected only plays a different sound; it does not
        // reselect or re-init the list.
        if (shopPanel.currentLevelBtt != this)
        {
            Select(true);
            GlobalSoundManager.instance.PlaySound(clickDownSound);
        }else
        {
            GlobalSoundManager.instance.PlaySound(clickSameBttSound);
        }
    }

    public void Select(bool select)
    {
        if (select)
        {
            if (shopPanel.currentLevelBtt != null)
            {
                shopPanel.currentLevelBtt.Select(false);
            }
            lightBorder.SetActive(true);
            shopPanel.currentLevelBtt = this;
            shopPanel.SelectShop(shopIndex);
        }
        else
        {
            // Clears the panel's reference only when it points here, so deselecting an old tab
            // never clears the new one.
            if (shopPanel.currentLevelBtt == this)
            {
                shopPanel.currentLevelBtt = null;
            }
            lightBorder.SetActive(false);
        }
    }
}
