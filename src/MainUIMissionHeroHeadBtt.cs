/*
 * Head button for one hero in the selection grid. It shows the hero icon, a locked overlay or an
 * empty placeholder, plus a highlight border when the hero is in the archive's lastHeros team.
 * Clicking an unlocked hero raises OnSelectEvent, which the list forwards to the hero panel.
 * Clicking a locked hero opens the purchase panel, and a finished purchase refreshes this button
 * from the archive.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

public class MainUIMissionHeroHeadBtt : MonoBehaviour, IPointerClickHandler {
    // 点击按钮后是否显示暗光闪烁
    public GameObject lightBorder;

    public Image icon;

    public Image noneIcon;

    public GameObject lockedIcon;

    private HeroEntity _heroEntity;

    public SoundData clickSound;
    public SoundData noClickSound;
    public Action<MainUIMissionHeroHeadBtt> OnSelectEvent;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (_heroEntity != null)
        {
            GlobalSoundManager.instance.PlaySound(clickSound);
            if (!_heroEntity.locked)
            {
                // The select handler may switch this highlight off again, because it toggles a
                // hero that is already in the team back out of it.
                SelectShow(true);

                if (OnSelectEvent != null)
                {
                    OnSelectEvent(this);
                }
            }
            else {
                MainUIBuyHeroPanel.instance.BuyHero(_heroEntity.heroName, OnFinishBuyHero);
            }

        }
        else
        {
            // Empty placeholders only play the refusal sound.
            GlobalSoundManager.instance.PlaySound(noClickSound);
        }

    }

    void OnFinishBuyHero(string heroName)
    {
        SetHero(GameManager.archive.GetHero(heroName));
    }

    public void SetHero(HeroEntity newHero)
    {
        _heroEntity = newHero;
        if (_heroEntity != null)
        {
            BaseCharactor hero = HeroResourceManager.GetHero(_heroEntity.heroName);
            icon.gameObject.SetActive(true);
            icon.sprite = hero.GetIcon(newHero);
            noneIcon.gameObject.SetActive(false);

            if (_heroEntity.locked)
            {
                lockedIcon.SetActive(true);
            } else {
                lockedIcon.SetActive(false);
            }

            // The highlight mirrors team membership each time a hero is assigned.
            if (GameManager.archive.lastHeros.Contains(_heroEntity.heroName))
            {
                SelectShow(true);
            }
            else
            {
                SelectShow(false);
            }
        }
        else {
            noneIcon.gameObject.SetActive(true);
            icon.gameObject.SetActive(false);
            lockedIcon.gameObject.SetActive(false);
            SelectShow(false);
        }
    }

    public void SelectShow(bool show)
    {
        lightBorder.SetActive(show);
    }

    public HeroEntity hero
    {
        get { return _heroEntity; }
    }
}
