/*
 * One slot in the bottom hero bar. It shows a hero's icon, up to three skills that have a
 * cooldown, and the hero's HP bar. Each frame it keeps its highlight in step with the hero that
 * HeroController has selected. FHeroList fills the slot through SetHero, and the slot shares
 * FHeroList's currentHeroBtt field. Update writes that field directly, while a click goes through
 * FHeroList.SetCurrentHeroBtt. Holding a press for half a second opens the hero info view, and
 * releasing hides it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FHeroBtt : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public SoundData clickSound;
    public Image icon;
    public Color deadIconColor = Color.gray;
    public GameObject lightBorder;

    public FHeroList heroList;
    public SUIBottomHeroHPBar hpBar;
    public SUIBottomHeroSkillBtt[] heroSkillBtts = new SUIBottomHeroSkillBtt[3];

    private BaseCharactor _hero;
    public BaseCharactor hero
    {
        get { return _hero; }
    }

    public void SetHero(BaseCharactor newHero)
    {
        _hero = newHero;
        // A null hero hides the whole slot and clears every skill button, so no button keeps a
        // stale skill.
        if (hero == null)
        {
            gameObject.SetActive(false);
            for (int i = 0; i < heroSkillBtts.Length ; i++)
            {
                heroSkillBtts[i].SetSkill(null, null);
            }
        }
        else
        {
            gameObject.SetActive(true);
            icon.sprite = hero.GetIcon(null);
            if (hero.dead)
            {
                icon.color = deadIconColor;
            }
            else
            {
                icon.color = Color.white;
            }

            // 按照技能等级排序
            List<ABaseSkill> heroSkills = new List<ABaseSkill>();
            // Null skills and skills without a cooldown are left out. The others are
            // insertion-sorted by level, highest first: each goes before the first entry with a
            // lower level, or at the end if there is none, so equal levels keep their list order.
            // For example, levels 1, 3a, 3b end up as 3a, 3b, 1.
            for (int i = 0; i < hero.skillManager.skills.Count; i++)
            {
                if(_hero.skillManager.skills[i] != null && _hero.skillManager.skills[i].hasCD)
                {
                    bool added = false;
                    for(int j = 0; j < heroSkills.Count; j++)
                    {
                        if(_hero.skillManager.skills[i].level > heroSkills[j].level)
                        {
                            heroSkills.Insert(j, _hero.skillManager.skills[i]);
                            added = true;
                            break;
                        }
                    }
                    if(!added)
                    {
                        heroSkills.Add(_hero.skillManager.skills[i]);
                    }
                }
            }
            for (int i = 0; i < heroSkillBtts.Length; i++)
            {
                
                // 只展示 3 个技能，哪怕英雄的技能有 4 个的情况
                ABaseSkill s = null;
                if (i < heroSkills.Count)
                {
                    s = heroSkills[i];
                }
                // Slots past the end of the sorted list get a null skill, so a hero with two timed
                // skills leaves the third button empty.
                heroSkillBtts[i].SetSkill(s, _hero);
            }

            hpBar.SetHero(_hero);
        }
    }

    /// <summary>
    /// Checks state every frame. A dead hero's icon is greyed, the slot is unhighlighted and it
    /// stops being the list's current button. A living hero's slot is highlighted exactly while
    /// that hero is HeroController's current hero.
    /// </summary>
    void Update()
    {
        if (hero != null)
        {
            if (hero.dead)
            {
                icon.color = deadIconColor;
                CancelSelect();
                if(heroList.currentHeroBtt == this)
                {
                    heroList.currentHeroBtt = null;
                }
            }
            else
            {
                icon.color = Color.white;

                if(HeroController.instance != null 
                        && HeroController.instance.currentHero == hero)
                {
                    // This assigns the field directly, not through SetCurrentHeroBtt, so following
                    // the controller's choice does not call FBattleManager.SelectHero.
                    heroList.currentHeroBtt = this;
                    Select();
                }
                else
                {
                    CancelSelect();
                }
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        BttUp(true);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Starts a 0.5 s timer. OnPointerUp cancels it, so only a press held that long reaches
        // BttLongPressed.
        Invoke("BttLongPressed", 0.5f);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        CancelInvoke("BttLongPressed");
        if (FUIRoot.instance != null)
        {
            FUIRoot.instance.HideHeroInfo();
        }
    }

    /// <summary>
    /// Clicking the current button clears the list's selection, and clicking another button selects
    /// it. An empty slot only hides the info view and plays the sound.
    /// </summary>
    public void BttUp(bool playSound)
    {
        if (FUIRoot.instance != null)
        {
            FUIRoot.instance.HideHeroInfo();
        }
        if (hero != null)
        {
            if (heroList.currentHeroBtt != this)
            {
                heroList.SetCurrentHeroBtt(this);
            }
            else
            {
                heroList.SetCurrentHeroBtt(null);
            }
        }
       
        if(playSound)
        {
            GlobalSoundManager.instance.PlaySound(clickSound);
        }
    }

    public void BttLongPressed()
    {
        if (hero != null && !hero.dead && FUIRoot.instance != null)
        {
            FUIRoot.instance.ShowHeroInfo(hero);
        }
    }

    public void BttDownUp()
    {
        if (FUIRoot.instance != null)
        {
            FUIRoot.instance.HideHeroInfo();
        }
    }

    public void Select()
    {
        lightBorder.SetActive(true);
    }

    public void CancelSelect()
    {
        lightBorder.SetActive(false);
    }
}
