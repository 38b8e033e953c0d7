/*
 * Slot button that shows one selected battle hero's icon. Clicking a filled slot plays clickSound
 * and asks MainUIBattleSelectHerosPanel to remove that hero; an empty slot only plays
 * noClickSound.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 主界面-战网-英雄选择按钮
/// </summary>
public class MainUIBattleSelectedHeroBtt : MonoBehaviour,IPointerClickHandler
{
    public SoundData clickSound;
    public SoundData noClickSound;
    public Image icon;

    private HeroEntity _heroEntity;

    public void SetHero(HeroEntity newHero)
    {
        // Null clears the slot: the icon object is hidden and clicks are treated as empty.
        _heroEntity = newHero;
        if (_heroEntity != null)
        {
            icon.gameObject.SetActive(true);
            // The sprite comes from the hero resource looked up by heroName, not from the entity
            // itself.
            BaseCharactor hero = HeroResourceManager.GetHero(newHero.heroName);
            icon.sprite = hero.icon;
        }
        else
        {
            icon.gameObject.SetActive(false);
        }
    }

    public HeroEntity hero { get { return _heroEntity; } }

    public void OnPointerClick(PointerEventData eventData)
    {
        if(_heroEntity!=null)
        {
            GlobalSoundManager.instance.PlaySound(clickSound);
            MainUIBattleSelectHerosPanel.instance.OnSelectedHeroBttClick(this);
        }
        else
        {
            GlobalSoundManager.instance.PlaySound(noClickSound);
        }
    }
}
