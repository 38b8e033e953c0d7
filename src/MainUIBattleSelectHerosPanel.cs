/*
 * Lets the player pick battle heroes for the evbeto record held by MainUIBattleNetPanel.instance,
 * up to the length of selectedHeroBtts (five by default). Clicks on list buttons toggle a hero in
 * or out, and clicks on the selected-hero slots remove one. After any change, the list, the slots
 * and the info panel's battle hero display are redrawn. Removal is refused when only one hero is
 * left.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 主界面-战网-选择战斗英雄界面
/// </summary>
public class MainUIBattleSelectHerosPanel : MainUIWorkPanel
{
    /// <summary>
    /// 已选择的英雄按钮
    /// </summary>
    public MainUIBattleSelectedHeroBtt[] selectedHeroBtts = new MainUIBattleSelectedHeroBtt[5];
    /// <summary>
    /// 英雄列表
    /// </summary>
    public MainUIBattleAllHerosList herosList;
    /// <summary>
    /// Localization key for the tip shown when a removal would leave no hero.
    /// </summary>
    public string noHeroTipKey = "battlenet.nobattlehero";

    private static MainUIBattleSelectHerosPanel _instance;

    public override void Show()
    {
        this.gameObject.SetActive(true);
        herosList.Show();
        RenderSelectedHeros();
        herosList.CheckHerosInfo();
    }

    public override void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public override void Init()
    {
        herosList.Init();
    }

    /// <summary>
    /// 点击了英雄按钮
    /// </summary>
    /// <param name="btt"></param>
    public void OnHeroBttClick(MainUIBattleHeroBtt btt)
    {
        if (btt.hero != null)
        {
            if (MainUIBattleNetPanel.instance.evbetoEntity.GetHeros().Contains(btt.hero))
            {
                // Removal is allowed only while more than one hero is selected. Otherwise the tip
                // is shown and nothing is redrawn.
                if (MainUIBattleNetPanel.instance.evbetoEntity.GetHeros().Count > 1)
                {
                    MainUIBattleNetPanel.instance.evbetoEntity.RemoveHero(btt.hero.heroName);
                }
                else
                {
                    FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noHeroTipKey),FrameTipIcon.Embarrassed);
                    return;
                }
            }
            else
            {
                MainUIBattleNetPanel.instance.evbetoEntity.AddHero(btt.hero.heroName);
                List<HeroEntity> heros = MainUIBattleNetPanel.instance.evbetoEntity.GetHeros();
                // Capacity is selectedHeroBtts.Length, and on overflow the oldest entry is
                // dropped. Example: with heroes A-E selected, adding F gives six, so A is removed
                // and B-F are written back with SetHeros.
                if (heros.Count > selectedHeroBtts.Length)
                {
                    heros.RemoveAt(0);
                    MainUIBattleNetPanel.instance.evbetoEntity.SetHeros(heros);
                }
            }
            herosList.Show();
            RenderSelectedHeros();
            // Keeps the info panel's battle hero display in step with the new selection.
            MainUIBattleNetPanel.instance.RefreshBattleHeroShowList();
        }
    }

    public void OnSelectedHeroBttClick(MainUIBattleSelectedHeroBtt btt)
    {
        if (btt.hero != null)
        {
            if (MainUIBattleNetPanel.instance.evbetoEntity.GetHeros().Count > 1)
            {
                MainUIBattleNetPanel.instance.evbetoEntity.RemoveHero(btt.hero.heroName);
                herosList.Show();
                RenderSelectedHeros();
                MainUIBattleNetPanel.instance.RefreshBattleHeroShowList();
            }
            else
            {
                FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noHeroTipKey), FrameTipIcon.Embarrassed);
            }
        }
    }

    /// <summary>
    /// Fills slots in list order and clears the rest. Example: three heroes fill slots 0-2, and
    /// slots 3-4 get null, which hides their icons.
    /// </summary>
    void RenderSelectedHeros()
    {
        List<HeroEntity> list = MainUIBattleNetPanel.instance.evbetoEntity.GetHeros();
        for (int i = 0; i < selectedHeroBtts.Length; i++)
        {
            if (i < list.Count)
            {
                selectedHeroBtts[i].SetHero(list[i]);
            }
            else
            {
                selectedHeroBtts[i].SetHero(null);
            }
        }
    }


    void Awake()
    {
        _instance = this;
    }

    public static MainUIBattleSelectHerosPanel instance
    {
        get
        {
            return _instance;
        }
    }


}
