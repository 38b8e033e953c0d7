/*
 * Button that plays a sound and buys the current item of the shop in MainUIShopPanel.currentShop.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 主界面-当前商店-购买当前条目
/// </summary>
public class MainUIBuyCurrentShopItemBtt : MonoBehaviour,IPointerClickHandler
{
    public SoundData sound;

    public void OnPointerClick(PointerEventData eventData)
    {
        GlobalSoundManager.instance.PlaySound(sound);
        MainUIShopPanel.currentShop.BuyCurrentItem(true);
    }
}
