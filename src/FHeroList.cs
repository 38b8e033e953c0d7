/*
 * A bar of up to five hero buttons, filled from a list of heroes, with a background whose width
 * follows how many are shown. It owns currentHeroBtt, the selected button, which FHeroBtt also
 * writes. SetCurrentHeroBtt passes a user's choice on to FBattleManager, while SelectHero only
 * moves the highlight to match a given hero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FHeroList : MonoBehaviour
{
    public RectTransform bgRt;
    public float xAddition;
    public float xWidth;

    public FHeroBtt[] heroBtts = new FHeroBtt[5];
    [System.NonSerialized]
    public FHeroBtt currentHeroBtt;

    /// <summary>
    /// Heroes beyond the number of buttons are ignored. With no heroes the background is hidden;
    /// otherwise its width is xAddition plus xWidth per button, e.g. 20 + 3 × 100 = 320.
    /// </summary>
    public void Render(List<BaseCharactor> heros)
    {
        int haveRenderedBtt = 0;
        for (int i = 0; i < heroBtts.Length; i++)
        {
            if (i < heros.Count)
            {
                heroBtts[i].SetHero(heros[i]);
                haveRenderedBtt++;
            }
            else
            {
                heroBtts[i].SetHero(null);
            }
        }

        if (haveRenderedBtt == 0)
        {
            bgRt.gameObject.SetActive(false);
        }
        else
        {
            bgRt.gameObject.SetActive(true);

            Vector2 v = bgRt.sizeDelta;
            v.x = xAddition + haveRenderedBtt * xWidth;
            bgRt.sizeDelta = v;
        }
    }

    /// <summary>
    /// Only the first button holding oldCha is updated, and if no button holds it the bar is
    /// unchanged.
    /// </summary>
    public void ReplaceCha(BaseCharactor oldCha, BaseCharactor newCha)
    {
        for (int i = 0; i < heroBtts.Length; i++)
        {
            if (heroBtts[i].hero == oldCha)
            {
                heroBtts[i].SetHero(newCha);
                break;
            }
        }
    }

    public void SetCurrentHeroBtt(FHeroBtt newHeroBtt)
    {
        if (currentHeroBtt != null)
        {
            currentHeroBtt.CancelSelect();
        }
        currentHeroBtt = newHeroBtt;
        if (currentHeroBtt != null)
        {
            currentHeroBtt.Select();

            if (FBattleManager.instance != null)
            {
                FBattleManager.instance.SelectHero(currentHeroBtt.hero);
            }
        }
        else if (FBattleManager.instance != null)
        {
            FBattleManager.instance.SelectHero(null);
        }
    }

    /// <summary>
    /// The highlight moves to the first button whose hero equals the argument. If no button
    /// matches, no button stays selected.
    /// </summary>
    public void SelectHero(BaseCharactor hero)
    {
        if (hero == null)
        {
            if (currentHeroBtt != null)
            {
                currentHeroBtt.CancelSelect();
            }
            currentHeroBtt = null;
        }
        FHeroBtt btt = null;
        for(int i = 0; i < heroBtts.Length; i++)
        {
            if(heroBtts[i].hero == hero)
            {
                btt = heroBtts[i];
                break;
            }
        }
        if (currentHeroBtt != null)
        {
            currentHeroBtt.CancelSelect();
        }
        currentHeroBtt = btt;
        if (currentHeroBtt != null)
        {
            currentHeroBtt.Select();
        }
    }
}
