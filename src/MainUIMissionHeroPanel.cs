/*
 * Hero selection step of the mission flow. Show redraws both the full hero grid and the selected
 * team slots. Clicks from either list edit the archive's lastHeros list and then re-render.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainUIMissionHeroPanel : MainUIWorkPanel
{

    public MainUIMissionHeroAllList heroAllList;

    public MainUIMissionSelectedHeroList selectedHeroList;


    private static MainUIMissionHeroPanel _instance;

    public static MainUIMissionHeroPanel instance
    {
        get
        {
            return MainUIMissionHeroPanel._instance;
        }
    }

    void Awake()
    {
        MainUIMissionHeroPanel._instance = this;
     }

    public override void Show()
    {
        gameObject.SetActive(true);
        this.heroAllList.Render();
        this.selectedHeroList.Render();
    }
	
	public override void Hide () {
        gameObject.SetActive(false);
	}

    public override void Init()
    { }

    public void OnHeroBttClick(MainUIMissionHeroHeadBtt btt)
    {
        // Clicking a team member removes it; any other hero joins the team. When the team outgrows
        // the slot count, the oldest pick goes: A, B, C plus D becomes B, C, D, and the grid
        // re-renders so A loses its highlight.
        if (GameManager.archive.lastHeros.Contains(btt.hero.heroName))
        {
            btt.SelectShow(false);
            GameManager.archive.lastHeros.Remove(btt.hero.heroName);
        }
        else {

            btt.SelectShow(true);
            GameManager.archive.lastHeros.Add(btt.hero.heroName);

            if (GameManager.archive.lastHeros.Count > this.selectedHeroList.selectedHeroBtts.Length)
            {
                GameManager.archive.lastHeros.RemoveAt(0);
                heroAllList.Render();
            }
        }

        selectedHeroList.Render();
    }

    public void OnSelectedHeroBttClick(MainUIMissionSelectedHeroHeadBtt btt)
    {
        // Clicking an empty slot still runs the re-renders below, which then change nothing.
        if (btt.hero != null)
        {
            GameManager.archive.lastHeros.Remove(btt.hero.heroName);
        }

        selectedHeroList.Render();
        heroAllList.Render();
    }
}
