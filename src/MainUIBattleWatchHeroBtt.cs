/*
 * A watch button that can hold a hero. Clicked with a hero, it plays the click sound and becomes
 * the selected button; clicked without one, it plays the other sound. A static field shared by all
 * these buttons holds the selected one, so Select calls SelectShow(false) on the previous button,
 * then shows its own selection and tells the watch panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainUIBattleWatchHeroBtt : UISimpleBtt, IPointerClickHandler
{
    private HeroEntity _heroEntity;

    private static MainUIBattleWatchHeroBtt _currentBtt;

    public HeroEntity hero
    {
        get { return _heroEntity; }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (_heroEntity != null)
        {
            GlobalSoundManager.instance.PlaySound(clickSound);
            Select();
        }
        else
        {
            GlobalSoundManager.instance.PlaySound(noClickSound);
        }
    }

    public void SetHero(HeroEntity newHero)
    {
        _heroEntity = newHero;
        BaseCharactor bc = null;
        if (_heroEntity != null)
        {
            bc = HeroResourceManager.GetHero(_heroEntity.heroName);
        }
        // The icon shows only when a hero is set and HeroResourceManager finds a character by that
        // hero's name; otherwise the icon is hidden.
        if (bc != null)
        {
            icon.sprite = bc.icon;
            icon.gameObject.SetActive(true);
        }
        else
        {
            icon.gameObject.SetActive(false);
        }
    }

    public void Select()
    {
        if (_currentBtt != null)
        {
            _currentBtt.SelectShow(false);
        }
        _currentBtt = this;
        SelectShow(true);
        MainUIBattleWatchPanel.instance.OnWatchBttSelect(this);
    }
}
