/*
 * One slot in the selected team row. It shows the hero's icon or nothing, and a click asks the
 * hero panel to remove that hero and re-render.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MainUIMissionSelectedHeroHeadBtt : MonoBehaviour,IPointerClickHandler {

    public Image icon;

    private HeroEntity _heroEntity;

    public SoundData clickSound;
    public SoundData noClickSound;

    public HeroEntity hero
    {
        get { return _heroEntity; }
    }

    public void SetHero(HeroEntity newHero)
    {
        _heroEntity = newHero;
        if (_heroEntity != null)
        {
            // A sound plays on every assignment, so each Render of the team row plays one sound
            // per slot.
            GlobalSoundManager.instance.PlaySound(clickSound);

            icon.gameObject.SetActive(true);
            BaseCharactor hero = HeroResourceManager.GetHero(_heroEntity.heroName);
            icon.sprite = hero.GetIcon(newHero);
        }
        else {

            icon.gameObject.SetActive(false);
            GlobalSoundManager.instance.PlaySound(noClickSound);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        MainUIMissionHeroPanel.instance.OnSelectedHeroBttClick(this);
    }
}
