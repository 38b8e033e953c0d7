/*
 * Fills the map information step from the config entry for GameManager.mapName: name, description,
 * suitable level, enemy icons, costs and rewards. Enemy buttons are filled left to right, and all
 * enemies above level 30 fold into one marker in the first slot. The cost block depends on the map
 * type: NormalFB and BOSSFB show gold and phyPower, LevelMap shows phyPower only, and ForEverFB
 * shows the required item. An enemy button click comes back through ShowChaInfo, which moves the
 * shared tooltip over that button.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MainUIMissionMapInfoPanel : MainUIWorkPanel
{

    #region 显示地图信息的var字段

    // 地图的名称
    public Text mapName;
    // 地图描述
    public Text mapDescription;
    // 消耗的体力
    public Text mapPhyPower;
    // 合适的等级
    public Text fitHeroLevel;



    // 副本消耗的金币值
    public Text costGold;
    // 副本消耗部分
    public GameObject costGoldRoot;

    // 消耗金币或者体力的部分
    public GameObject costGoldAndTiliRoot;

    // 需要道具的名称
    public Text itemName;
    // 需要道具的部分，永恒岛副本需要道具进入
    public GameObject costItemRoot;


    // 增加的经验信息
    public Text expValue;
    // 增加的钻石信息
    public Text diamondValue;
    #endregion

    // 显示角色信息面板
    public MainUIChaInfoTip chaInfoTip;
    // 显示地图的角色
    public MainUIMissionChaHeadBtt[] chaBtts = new MainUIMissionChaHeadBtt[4];
    

    // 显示完成奖励
    public GameObject finishRewardRoot;


    /// <summary>
    /// Language key for the marker description shown when the above-level-30 enemy button is
    /// clicked.
    /// </summary>
    public string gt30ChaTipKey = "map.mission.gt30Cha";


    // 显示解锁奖励
    public GameObject lockHeroRoot;
    public GameObject lockPSkillRoot;
    public Text lockHeroName;
    public Text lockPSkillName;


    #region 继承自父类的函数
    public override void Show()
    {
        gameObject.SetActive(true);
        // A null or blank map name skips the config lookup, blanks the texts and hides every enemy
        // button.
        if (GameManager.mapName != null && GameManager.mapName.Trim() != string.Empty)
        {

            MapTipEntity mapTipEntity = MapsInfoConfig.GetMapTipEntity(GameManager.mapName);

            if (mapTipEntity != null)
            {

                mapName.text = mapTipEntity.GetShowName();
                mapDescription.text = mapTipEntity.GetDes();
                fitHeroLevel.text = mapTipEntity.fitHeroLevel + string.Empty;

                // 从MapTipEntity中提取角色信息
                MapModeData mapData = mapTipEntity.GetData(GameManager.mapMode);

                bool gt30Drop = false;
                List<BaseCharactor> newCharactors = new List<BaseCharactor>();
                // Only entries with a character name and the show flag count, and names the
                // resource manager does not know are skipped.
                for (int i = 0; i < mapData.charactors.Count; i ++ )
                { 
                    if(mapData.charactors[i].charactor != null && mapData.charactors[i].show) {

                        BaseCharactor charactor = HeroResourceManager.GetHero(mapData.charactors[i].charactor);

                        if (charactor != null)
                        {
                            // 如果角色具有30级以上掉落权限的话，那么不显示得了
                            if (charactor.property.level > 30)
                            {
                                // Enemies above level 30 are not listed one by one; a single such
                                // enemy is enough to turn on the marker.
                                gt30Drop = true;
                            }
                            else {
                                newCharactors.Add(charactor);
                            }
                        }
                    }
                }


                int startIndex = 0;

                // The marker takes slot 0 and the listed enemies shift right by startIndex. With 4
                // slots, 2 listed enemies and the marker, slot 0 holds the marker, slots 1 and 2
                // the enemies, and slot 3 is hidden. Enemies beyond the free slots are not shown.
                if (gt30Drop)                 
                {
                    // 如果是30级以上角色掉落，那么第一个图标就变化
                    startIndex = 1;
                    chaBtts[0].gt30Drop = true;
                }
                else
                {
                    // Clearing the flag only resets the button's state; the loop below starts at 0
                    // and gives slot 0 a character or hides it.
                    chaBtts[0].gt30Drop = false;
                }


                for (int i = startIndex; i < chaBtts.Length; i ++ )
                {
                    if (i - startIndex < newCharactors.Count)
                    {
                        chaBtts[i].SetCharacotr(newCharactors[i - startIndex], newCharactors[i - startIndex].property.level);
                    }
                    else {
                        chaBtts[i].SetCharacotr(null, 0);
                    }
                }

                // The unlock rows start hidden and turn on only for an unfinished map whose normal
                // mode unlocks a hero or a player skill.
                lockHeroRoot.SetActive(false);
                lockPSkillRoot.SetActive(false);

                mapPhyPower.text = "- " + GameManager.mapNeedPhyPower;

                if (mapTipEntity.type == MapType.NormalFB || mapTipEntity.type == MapType.BOSSFB)
                {
                    costGoldAndTiliRoot.SetActive(true);
                    costGoldRoot.SetActive(true);
                    costItemRoot.SetActive(false);
                    // The gold shown is computed from the map's levelName and fbOpenMul.
                    costGold.text = "- " + FBManager.GetOpenFBMoney(mapTipEntity.levelName, mapTipEntity.fbOpenMul);
                }
                else if (mapTipEntity.type == MapType.LevelMap)
                {
                    costGoldAndTiliRoot.SetActive(true);
                    costGoldRoot.SetActive(false);
                    costItemRoot.SetActive(false);
                }
                else if (mapTipEntity.type == MapType.ForEverFB)
                {
                    costGoldAndTiliRoot.SetActive(false);
                    costItemRoot.SetActive(true);
                    BaseItem item = mapTipEntity.needItem;
                    itemName.text = item.GetAlias();
                }

                // 如果是永恒岛副本的话，那么不显示完成奖励部分
                if (mapTipEntity.type != MapType.ForEverFB)
                {

                    finishRewardRoot.SetActive(true);

                    // Completion is checked for normal mode only, whatever GameManager.mapMode is.
                    bool hasFinished = GameManager.archive.HasFinishedMap(GameManager.mapName, MapMode.Normal);

                    // 如果是已经通关过的非副本地图的话，那么奖励减少
                    if (!mapTipEntity.isFB && hasFinished)
                    {
                        // Replays of finished non-FB maps pay 10% of the experience and 20% of the
                        // diamonds, truncated: finishExp 150 gives 15, and finishDiamond 12 gives
                        // 2.
                        expValue.text = "+ " + (int)(mapTipEntity.finishExp * 0.1f);
                        diamondValue.text = "+ " + (int)(mapTipEntity.finishDiamond * 0.2f);
                    }
                    else
                    {

                        // Full rewards apply to first clears and to FB maps, but the unlock rows
                        // only appear on first clears.
                        if (!hasFinished)
                        {
                            if (mapTipEntity.normal.unLockHero != null && mapTipEntity.normal.unLockHero.Trim() != string.Empty)
                            {
                                BaseCharactor charactor = HeroResourceManager.GetHero(mapTipEntity.normal.unLockHero.Trim());
                                if (charactor != null)
                                {
                                    lockHeroRoot.SetActive(true);
                                    lockHeroName.text = charactor.GetAlias();
                                }

                            }

                            if (mapTipEntity.normal.unlockPSkill != null && mapTipEntity.normal.unlockPSkill.Trim() != string.Empty)
                            {
                                ABasePlayerSkill charactor = PlayerSkillResourceManager.GetSkill(mapTipEntity.normal.unlockPSkill.Trim());
                                if (charactor != null)
                                {
                                    lockPSkillRoot.SetActive(true);
                                    lockPSkillName.text = charactor.GetAlias();
                                }
                            }
                        }

                        expValue.text = "+ " + mapTipEntity.finishExp;
                        diamondValue.text = "+ " + mapTipEntity.finishDiamond;
                    }
                }
                else
                {
                    finishRewardRoot.SetActive(false);
                }
            }
            else
            {
                // The config lookup failed, so the name is logged and the texts and enemy slots
                // are blanked.
                Debug.Log("未读取到地图信息：" + GameManager.mapName);
                mapName.text = string.Empty;
                mapDescription.text = string.Empty;
                mapPhyPower.text = "0";
                expValue.text = "0";
                diamondValue.text = "0";

                for (int i = 0; i < chaBtts.Length; i ++)
                {
                    chaBtts[i].SetCharacotr(null, 0);
                }
            }
        }
        else
        {
            mapName.text = string.Empty;
            mapDescription.text = string.Empty;
            mapPhyPower.text = "0";
            expValue.text = "0";
            diamondValue.text = "0";
            for (int i = 0; i < chaBtts.Length; i++)
            {
                chaBtts[i].SetCharacotr(null, 0);
            }
        }
    }

    public override void Hide()
    {
        gameObject.SetActive(false);
    }

    public override void Init()
    { }

    #endregion

    public void ShowChaInfo(MainUIMissionChaHeadBtt chaHeadBtt)
    {
        // This matches the button's own click check, so empty slots never move the tooltip.
        if (chaHeadBtt.chaPre != null || chaHeadBtt.gt30Drop)
        { 

            RectTransform chaTipRT = chaInfoTip.GetComponent<RectTransform>();
            RectTransform chaBttRT = chaHeadBtt.GetComponent<RectTransform>();

            // The tooltip goes to the button's world position with its local z set to 0, then
            // rises by half the button's sizeDelta height so it sits above the icon.
            chaInfoTip.transform.position = chaHeadBtt.transform.position;
            Vector3 lp = chaInfoTip.transform.localPosition;
            lp.z = 0;
            chaInfoTip.transform.localPosition = lp;

            chaTipRT.anchoredPosition = chaTipRT.anchoredPosition + new Vector2(0, chaBttRT.sizeDelta.y / 2f);

            // The marker has no character, so only the localized description shows, with no name
            // or level.
            if (chaHeadBtt.gt30Drop)
            {
                chaInfoTip.ShowDes(LanguageUtil.GetUIValue(gt30ChaTipKey));
            } else {
                chaInfoTip.Show(chaHeadBtt.chaPre, chaHeadBtt.level);
            }
        }
    }
}
