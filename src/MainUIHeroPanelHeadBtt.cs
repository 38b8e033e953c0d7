/*
 * Head button in the hero list showing one hero's icon, lock mark, tip badge and count of unspent
 * skill points. The static currentBtt holds the selected button; selecting it makes its hero the
 * current hero of MainUIHeroPanel. Buying a locked hero reloads the entity from the archive and
 * assigns it as current. The skill point badge is refreshed at the end of SetHero and every frame
 * while this button's hero is the one shown in the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainUIHeroPanelHeadBtt : MainUISimpleBtt, IPointerClickHandler
{
    public SoundData noHeroClickSound;
    public Image icon;
    public Image noneIcon;
    public GameObject lightBorder;
    public Image lockedIcon;
    public Image tip;
    public Text skillTip;
    public GameObject skillTipRoot;

    private HeroEntity _heroEntity;
    /// <summary>
    /// Last computed unspent skill points, exposed through restSkillPoint; 0 whenever the badge is
    /// hidden.
    /// </summary>
    private int _restSkillPoint;

    public static MainUIHeroPanelHeadBtt currentBtt;


    public void SetHero(HeroEntity hero)
    {
        // Default overload: no lock icon and no tip badge.
        SetHero(hero, false, false);
    }

    public void CheckLockInfo()
    {
        // The lock icon follows the entity's locked flag; with no hero it is left unchanged.
        if (_heroEntity != null)
        {
            if (_heroEntity.locked)
            {
                lockedIcon.gameObject.SetActive(true);
            }
            else
            {
                lockedIcon.gameObject.SetActive(false);
            }


        }
    }

    public void CheckIcon()
    {
        if (_heroEntity != null)
        {
            BaseCharactor tempHero = HeroResourceManager.GetHero(_heroEntity.heroName);
            if (tempHero != null)
            {
                icon.sprite = tempHero.GetIcon(hero);
            }
        }
    }


    public void SetHero(HeroEntity hero, bool locked, bool showTip)
    {
        _heroEntity = hero;

        bool invalid = false;
        BaseCharactor heroBG = null;

        // A null hero, or one with no resource, shows the empty icon and hides the lock and tip
        // marks.
        if (hero == null)
        {
            invalid = true;
        }
        else
        {
            heroBG = HeroResourceManager.GetHero(hero.heroName);
            if (heroBG == null)
            {
                invalid = true;
            }
        }

        if (invalid)
        {
            noneIcon.gameObject.SetActive(true);
            icon.gameObject.SetActive(false);
            lockedIcon.gameObject.SetActive(false);
            tip.gameObject.SetActive(false);
        }
        else
        {
            noneIcon.gameObject.SetActive(false);
            icon.gameObject.SetActive(true);
            icon.sprite = heroBG.GetIcon(hero);

            if (locked)
            {
                lockedIcon.gameObject.SetActive(true);
            }
            else
            {
                lockedIcon.gameObject.SetActive(false);
            }

            if (showTip)
            {
                tip.gameObject.SetActive(true);
            }
            else
            {
                tip.gameObject.SetActive(false);
            }

        }


        // Must run after the lock and tip marks are set, since the skill badge stays hidden while
        // either is visible.
        UpdateSkillPointInfo();

    }

    public void Buy()
    {
        if (_heroEntity != null && _heroEntity.locked)
        {
            // Only a locked hero can be bought; when the purchase finishes, OnFinishBuyHero runs
            // with the hero's name.
            MainUIBuyHeroPanel.instance.BuyHero(_heroEntity.heroName, OnFinishBuyHero);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Selecting a hero clears the bag selection first.
        UIBagItemBtt.CancelCurrentBttSelect();
        Select();

    }
    public void Select()
    {
        if (_heroEntity != null)
        {
            // Selecting also clears this hero's tip record in the archive.
            GameManager.archive.tip.RemoveHero(_heroEntity.heroName);
            if (currentBtt != null && currentBtt != this)
            {
                currentBtt.SelectShow(false);
            }
            // currentHero is assigned only when switching buttons, so reselecting the current
            // button keeps the model, though the click sound still plays.
            if (currentBtt != this)
            {
                MainUIHeroPanel.instance.currentHero = _heroEntity;
            }
            GlobalSoundManager.instance.PlaySound(clickSound);
            currentBtt = this;
            SelectShow(true);
        }
        else
        {
            GlobalSoundManager.instance.PlaySound(noHeroClickSound);
        }
    }


    private void OnFinishBuyHero(string heroName)
    {
        // The entity is reloaded from the archive and drawn with the default overload, so the lock
        // icon is hidden, then assigned as the panel's current hero.
        SetHero(GameManager.archive.GetHero(heroName));
        MainUIHeroPanel.instance.currentHero = _heroEntity;
    }

    public void SelectShow(bool value)
    {
        lightBorder.SetActive(value);
    }

    public HeroEntity hero
    {
        get
        {
            return _heroEntity;
        }
    }




    void Update()
    {
        // Compares by heroName, so only the button of the hero shown in the panel refreshes its
        // badge each frame.
        if (hero != null && MainUIHeroPanel.instance != null && MainUIHeroPanel.instance.currentHero != null && MainUIHeroPanel.instance.currentHero.heroName == hero.heroName)
        {
            UpdateSkillPointInfo();
        }
    }

    /// <summary>
    /// 如果有剩余的技能点需要刷新显示内容，
    /// </summary>
    private void UpdateSkillPointInfo()
    {
        // The badge needs a hero with neither the lock icon nor the tip badge showing, and a
        // positive point count; e.g. 3 spare points show "3".
        _restSkillPoint = 0;
        if (hero != null && !lockedIcon.gameObject.activeSelf && !tip.gameObject.activeSelf)
        {
            int p = CharactorUtil.CalculateRestSkillPoint(hero);
            if (p > 0)
            {
                skillTipRoot.SetActive(true);
                _restSkillPoint = CharactorUtil.CalculateRestSkillPoint(hero);
                skillTip.text = _restSkillPoint + string.Empty;
            }
            else
            {
                skillTipRoot.SetActive(false);
            }
        }
        else
        {
            skillTipRoot.SetActive(false);
        }
    }

    public int restSkillPoint
    {
        get
        {
            return _restSkillPoint;
        }
    }
}
