/*
 * Mystic shop buy button: plays its sound, then calls the linked shop's Buy, which runs all the
 * checks.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainUIMysticShopBuyBtt : MonoBehaviour, IPointerClickHandler
{
	public SoundData sound;
	public MainUIMysticShop mysticShop;
    public void OnPointerClick(PointerEventData eventData)
    {
        GlobalSoundManager.instance.PlaySound(sound);
        mysticShop.Buy();
    }
}
