/*
 * Turns a character's death into rewards: a kill count, guaranteed and random item drops, shared
 * experience, diamonds, gold and two global item drops. OnCharactorDie picks the path. Debug drops
 * give only gold and diamonds, and normal drops apply only in single-battle mode outside replay.
 * An enemy kill is spread over several frames by a coroutine when a scene instance exists, or
 * handled at once otherwise. Allied heroes instead lose a share of experience. Spawned items are
 * placed on screen near the body and recorded in the battle data and in FBattleManager's drop
 * list.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/**
 *
 *  @brief  地图掉落的管理器,负责计算物品掉落, 金币，钻石，经验等
 * 
 */
public class MapDropManager : MonoBehaviour
{
    private static MapDropManager _instance;
    void Awake()
    {
        // _instance is the only per-scene state; the calculation methods are static and read game
        // globals.
        _instance = this;
    }

    private void CalDrop(BaseCharactor charactor)
    {
        // Started by name, so DoCalDrop receives the character as its single argument.
        StartCoroutine("DoCalDrop" ,charactor);
    }
    
    private IEnumerator DoCalDrop(BaseCharactor charactor)
    {
        // Each WaitForEndOfFrame splits the work so that item spawning, experience and gold fall
        // on different frames.
        yield return new WaitForEndOfFrame();
        if(GameManager.archive != null)
            GameManager.archive.cj.AddKill();
        // Call units and mirrored characters give only gold, which is added for every character
        // reaching this coroutine.
        if (!charactor.isCallUnit && !charactor.iSMirroring)
        {
            CalAlwaysDropItem(charactor);
            yield return new WaitForEndOfFrame();
            CalculateItem(charactor);
            yield return new WaitForEndOfFrame();    
            CalculateExp(charactor);
            CalculateDiamond(charactor);
            if(!GameManager.inIntroScene)
            {
                //灵魂芯片掉落
                GlobalSoulDrop(charactor);
                //星辰掉落
                GlobalStarDrop(charactor);
            }
        }
        CalculateGold(charactor);      
    }
    /// <summary>
    /// 角色死亡
    /// </summary>
    /// <param name="charactor"></param>
    public static void OnCharactorDie(BaseCharactor charactor)
    {
        // Characters flagged notDrop give nothing, in any mode.
        if (charactor.notDrop) return;
        if (GameManager.instance != null)
        {
            // Debug mode shows gold and diamond amounts without touching the archive or the battle
            // data.
            if (GameManager.instance.debugDrop)
            {
                CalculateGold(charactor);
                CalculateDiamond(charactor);
            }
            else
            {
                if (GameManager.gameMode == GameMode.SingleBattle)
                {
                    // Replays skip drops, so replaying a match adds no rewards.
                    if (GameVedioManager.instance == null || (GameVedioManager.instance != null && GameVedioManager.instance.mode != GameVedioMode.rePlay))
                    {
                        // A camp that differs from the player's marks an enemy; same-camp deaths
                        // take the experience-loss branch below.
                        if (charactor.camp != GameManager.camp)//掉落
                        {
                            if (_instance != null)
                            {
                                _instance.CalDrop(charactor);
                            }
                            else
                            {
                                // Without a scene instance the steps run synchronously in this
                                // frame, and items, experience, diamonds and global drops are
                                // skipped for call units.
                                if(GameManager.archive != null)
                                    GameManager.archive.cj.AddKill();
                                if (!charactor.isCallUnit)
                                {
                                    CalAlwaysDropItem(charactor);
                                    CalculateItem(charactor);
                                    CalculateExp(charactor);
                                    CalculateDiamond(charactor);

                                    if(!GameManager.inIntroScene)
                                    {
                                        //灵魂芯片掉落
                                        GlobalSoulDrop(charactor);
                                        //星辰掉落
                                        GlobalStarDrop(charactor);
                                    }
                                }
                                CalculateGold(charactor);
                            }
                        }
                        else
                        {
                            if (charactor.hero && !charactor.iSMirroring)
                            {
                                // Example: 1000 experience with heroDieDropExpPercent 10 loses
                                // 100, then the hero's level is recalculated from the reduced
                                // total.
                                int dropExp = (int)(charactor.property.experience * GameInitConfigUtil.config.heroDieDropExpPercent / 100f);
                                charactor.property.experience -= dropExp;
                                GameManager.UpdateHeroLevel(charactor);
                                GAUtil.HeroDie(charactor.charactorName, charactor.property.level, Application.loadedLevelName);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 实例化掉落并抛出掉落物品
    /// </summary>
    /// <param name="charactor"></param>
    private static void CalculateItem(BaseCharactor charactor)
    {
        List<int> itemIndexes = new List<int>();
        for (int i = 0; i < charactor.itemDrops.Count; i++)//配置中有几种可掉落的库Box库
        {
            CharactorItemDrop drop = charactor.itemDrops[i];
            if (drop.maxCount > 0 && drop.itemBag != null)//如果Box库里关联物品不为空且可掉落数大于0
            {
                // Random.Range with integers excludes the upper bound, so a maxCount of 3 yields 1
                // to 3 picks.
                int cnt = UnityEngine.Random.Range(1, drop.maxCount + 1);//设置随机掉落最大个数
                itemIndexes.Clear();
                for (int s = 0; s < drop.itemBag.items.Count; s++)//按Box库里items数建立随机数组
                {
                    itemIndexes.Add(s);
                }
                int j = 0;
                // Picks are made without replacement: each chosen index is removed, so a bag of 2
                // items gives at most 2 rolls even when cnt is 3.
                while (itemIndexes.Count > 0 && j < cnt)  //物品的掉落个数还没有满足指定数量则循环
                {
                    j++;//循环标记
                    int index = UnityEngine.Random.Range(0, itemIndexes.Count);//从随机数组的个数范围中获取随机数
                    // Each pick is rolled through ItemDropUtil with the bag's dropRateMul;
                    // InitItemPos ignores any null result.
                    ItemEntity itemEntity = ItemDropUtil.CalculateItemDropByPre(drop.itemBag.items[itemIndexes[index]], drop.dropRateMul);//根据index随机值从配置表中获取对应物品实体和掉落比率
                    itemIndexes.RemoveAt(index);
                    InitItemPos(charactor, itemEntity);              
                }
            }
        }
    }
    /// <summary>
    /// 必掉物品掉落计算
    /// </summary>
    /// <param name="charactor"></param>
    private static void CalAlwaysDropItem(BaseCharactor charactor)
    {
        if (charactor.alwaysDrop.items.Count > 0)
        {
            // CalDrops decides the list, and each returned item is placed like a random drop.
            List<ItemEntity> items = charactor.alwaysDrop.CalDrops();
            
            for (int j = 0; j < items.Count; j++)
            {
                ItemEntity itemEntity = items[j];
                InitItemPos(charactor, itemEntity);
            }
        }
    }
    /// <summary>
    /// 计算经验
    /// </summary>
    /// <param name="charactor"></param>
    private static void CalculateExp(BaseCharactor charactor)
    {
        if (FBattleManager.instance != null)
        {
            List<BaseCharactor> heros = FBattleManager.instance.heros;
            int aliveNum = 0;
            // Only non-null, living heroes share the experience; with none alive, nothing is
            // given.
            for (int i = 0; i < heros.Count; i++)
            {
                if (heros[i] != null && !heros[i].dead)
                {
                    aliveNum++;
                }
            }
            if (aliveNum > 0)
            {
                int exp = GlobalUtil.CalculateExp(charactor);
                float paPer = 0;
                if (GameManager.archive != null)
                {
                    paPer += GameManager.archive.expPA / 100f;
                }
                // Example: a base of 100 with expPA 20 gives 120, so three living heroes get 40
                // each before the level-difference multiplier.
                exp = (int)(exp * (1 + paPer));
                int per = exp / aliveNum;
                //参加该英雄的队伍存活英雄分
                for (int i = 0; i < heros.Count; i++)
                {
                    if (heros[i] != null && !heros[i].dead)
                    {
                        // A positive levelMinus means the hero is higher level than the victim;
                        // GlobalUtil.GetLevelDisExpMul turns the gap into a multiplier.
                        int levelMinus = heros[i].property.level - charactor.property.level;
                        float disMul = GlobalUtil.GetLevelDisExpMul(levelMinus);
                        int perExp = (int)(per * disMul);
                        // Each living hero receives at least 1 experience, even when the
                        // multiplier truncates the share to zero.
                        perExp = perExp < 1 ? 1 : perExp;
                        heros[i].property.AddExperience(perExp);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 计算金币掉落数量
    /// </summary>
    /// <param name="charactor"></param>
    private static void CalculateGold(BaseCharactor charactor)
    {
        bool show = true;
        if (GameManager.archive != null)
        {
            // When noNumbers is set in the archive, the floating amount is hidden but the reward
            // is still added.
            show = !GameManager.archive.otherData.noNumbers;
        }

        if (GameManager.instance.debugDrop)
        {
            int gold = charactor.dropGold;
            if(show && ArtTextTipUtil.instance != null && gold > 0)
            {
                ArtTextTipUtil.instance.ShowGold(charactor.headPoint.position, gold);
            }
        }
        else if (GameManager.archive != null)
        {
            // Call units always give a base of 1 gold before the bonus.
            int gold = 1;
            if(!charactor.isCallUnit)
            {
                // The jitter of up to 5 percent either way truncates toward zero, so 100 dropGold
                // gives roughly 95 to 105, and a result of 0 is raised to 1.
                gold = (int)(charactor.dropGold * (1 + UnityEngine.Random.Range(-0.05f, 0.05f)));
                gold = gold == 0 ? 1 : gold;
            }
            
            float paPer = 0;
            if (GameManager.archive != null)
            {
                paPer += GameManager.archive.goldPA / 100f;
            }
            // goldPA is a percent bonus: 50 gold with goldPA 10 becomes 55.
            gold = (int)(gold * (1 + paPer));
            GameManager.archive.AddGold(gold);
            GameManager.archive.cj.AddGold(gold);
            //战报统计掉落金币
            if (GameManager.instance.battleData != null)
            {
                GameManager.instance.battleData.AddGold(gold);
            }
            if(show && ArtTextTipUtil.instance != null && gold > 0)
            {
                ArtTextTipUtil.instance.ShowGold(charactor.headPoint.position, gold);
            }
        }
    }
    /// <summary>
    /// 计算钻石掉落数量
    /// </summary>
    /// <param name="charactor"></param>
    private static void CalculateDiamond(BaseCharactor charactor)
    {
        bool show = true;
        if (GameManager.archive != null)
        {
            show = !GameManager.archive.otherData.noNumbers;
        }

        // dropDiamondChance is a percent: at 25, a roll in 0 to 100 below 25 drops diamonds, about
        // one kill in four.
        if (charactor.dropDiamondChance > 0 && UnityEngine.Random.Range(0f, 100f) < charactor.dropDiamondChance)
        {
            if (GameManager.instance.debugDrop)
            {
                int diamond = UnityEngine.Random.Range(charactor.minDropDiamond, charactor.maxDropDiamond + 1);
                if(show && ArtTextTipUtil.instance != null && diamond > 0)
                {
                    ArtTextTipUtil.instance.ShowDiamond(charactor.headPoint.position, diamond);
                }
            }
            else if (GameManager.archive != null)
            {
                // Integer Random.Range excludes the upper bound, hence the +1 that includes
                // maxDropDiamond; diamondPA then adds its percent bonus.
                int diamond = UnityEngine.Random.Range(charactor.minDropDiamond, charactor.maxDropDiamond + 1);
                float paPer = 0;
                if (GameManager.archive != null)
                {
                    paPer += GameManager.archive.diamondPA / 100f;
                }
                diamond = (int)(diamond * (1 + paPer));
                GameManager.archive.AddDiamond(diamond);
                GameManager.archive.cj.AddDiamond(diamond);
                //战报统计掉落钻石
                if (GameManager.instance.battleData != null)
                {
                    GameManager.instance.battleData.AddDiamond(diamond);
                }
                if(show && ArtTextTipUtil.instance != null && diamond > 0)
                {
                    ArtTextTipUtil.instance.ShowDiamond(charactor.headPoint.position, diamond);
                }
            }
        }
    }

    /// <summary>
    /// 全局物品掉落——灵魂芯片
    /// </summary>
    /// <param name="charactor"></param>
    private static void GlobalSoulDrop(BaseCharactor charactor)
    {
        // Both global drops pass their result to InitItemPos, which ignores null.
        ItemEntity newItem = ItemDropUtil.GlobalSoulDrop(charactor);
        InitItemPos(charactor, newItem);
    }

    /// <summary>
    /// 全局物品掉落
    /// </summary>
    /// <param name="charactor"></param>
    private static void GlobalStarDrop(BaseCharactor charactor)
    {
        ItemEntity newItem = ItemDropUtil.GlobalStarDrop(charactor);
        InitItemPos(charactor, newItem);
    }
    
    
    /// <summary>
    /// 加载物品实体与掉落显示
    /// </summary>
    /// <param name="newItem"></param>
    /// <param name="charactor"></param>
    private static void InitItemPos(BaseCharactor charactor,ItemEntity newItem)
    {
        // Any exception during placement is caught and discarded, so that drop is skipped without
        // further effect.
        try
        {
            if (newItem != null)
            {
                // Legendary equipment is counted before the walkable check, so it counts even when
                // the item is not spawned.
                if(newItem.itemPre.IsEquipment && newItem.GetRarity() == RarityType.Legend)
                {
                    if(GameManager.archive != null)
                        GameManager.archive.otherData.signData.lgCount ++;
                }
                
                Vector3 pos = charactor.transform.position;
                // The drop lands within half a unit left or right of the body.
                pos.x += UnityEngine.Random.Range(-0.5f, 0.5f);
                //防止掉落到可视区域外
                Vector2 posC = Camera.main.WorldToScreenPoint(pos);
                // Off-screen points are pulled 30 pixels inside the nearest screen edge, so the
                // item stays visible.
                if (posC.x < 0)
                {
                    posC.x = 30;
                }
                else if (posC.x > Screen.width)
                {
                    posC.x = Screen.width - 30;
                }
                if (posC.y < 0)
                {
                    posC.y = 30;
                }
                else if (posC.y > Screen.height)
                {
                    posC.y = Screen.height - 30;
                }
                Vector3 posW = Camera.main.ScreenToWorldPoint(posC);
                posW.z = posW.y;

                // Items are spawned only on walkable grid nodes; otherwise the drop is discarded
                // without another try.
                if (Syrivel.plugins.MapGridFactory.instance.GetNode(posW).walkable)
                {
                    BaseItem item = ItemResourceManager.NewItem(newItem);
                    item.gameObject.SetActive(true);
                    item.newItem = true;
                    if (item != null)
                    {
                        if (GameManager.instance.battleData != null)
                        {
                            GameManager.instance.battleData.AddDropItem(newItem);
                        }
                        item.transform.position = posW;
                        // Spawned items are also tracked in FBattleManager.allDropItems when a
                        // battle manager exists.
                        if (FBattleManager.instance != null)
                        {
                            FBattleManager.instance.allDropItems.Add(item);
                        }
                    }
                }
            }
        }
        catch
        {
        }
    }
}
