/*
 * Forwards game analytics to the Umeng SDK, but only on Android or iOS and only while that
 * platform's switch is on; on any other platform, the editor included, each call does nothing.
 * Session, sign-in, level and payment methods map straight onto Umeng.Analytics and Umeng.GA
 * calls. Purchase and battle methods pack their arguments into a string dictionary and send it
 * under an event id from GAEventConst.
 */
using UnityEngine;
using Syrivel.Utils;

public class GAUtil : MonoBehaviour
{
    /// <summary>
    /// Read on every call through canUse, so changing either switch at runtime takes effect from
    /// the next call.
    /// </summary>
    public static bool useOnIos = true;

    public static bool useOnAndroid = true;

    //判断是否可以使用GameAnalisis插件
    static bool canUse
    {
        get
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return useOnAndroid;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return useOnIos;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// 启动游戏统计
    /// </summary>
    /// <param name="appKey"></param>
    /// <param name="channelId"></param>
    public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
    {
        if (canUse)
        {
            Umeng.Analytics.StartWithAppKeyAndChannelId(appKey, channelId);
        }
    }

    /// <summary>
    /// 游戏账户登录
    /// </summary>
    public static void ProfileSignIn()
    {
        if (canUse)
        {
            // Reads WWWNetwork.username at the moment of the call, so the account reported is
            // whatever that field holds then.
            Umeng.GA.ProfileSignIn(WWWNetwork.username);
        }
    }

    /// <summary>
    /// 退出登录
    /// </summary>
    public static void ProfileSignOff()
    {
        if (canUse)
        {
            Umeng.GA.ProfileSignOff();
        }
    }

    /// <summary>
    /// 关卡开始事件
    /// </summary>
    /// <param name="levelName">关卡名称</param>
    public static void StarLevel(string levelName)
    {
        if (canUse)
        {
            Umeng.GA.StartLevel(levelName);
        }
    }

    /// <summary>
    /// 关卡结束事件
    /// </summary>
    /// <param name="levelName">关卡名称</param>
    public static void FinishLevel(string levelName)
    {
        if (canUse)
        {
            Umeng.GA.FinishLevel(levelName);
        }
    }

    /// <summary>
    /// 关卡失败事件
    /// </summary>
    /// <param name="levelName">关卡名称</param>
    public static void FailLevel(string levelName)
    {
        if (canUse)
        {
            Umeng.GA.FailLevel(levelName);
        }
    }

    /// <summary>
    /// 报告IOS平台的应用内购买（苹果平台）
    /// </summary>
    /// <param name="cash">现金消费金额（单位：美元）为0表示用其他方式付费</param>
    /// <param name="pId"></param>
    public static void PayForIOS(double cash, string pId)
    {
        if (canUse)
        {
            // Same call as PayFor but with the source fixed to PaySource.AppStore; the trailing 1
            // and 0 are the same in both.
            Umeng.GA.Pay(cash, Umeng.GA.PaySource.AppStore, pId, 1, 0);
        }
    }

    /// <summary>
    /// 报告Android平台的应用内购买（除苹果平台）
    /// </summary>
    /// <param name="cash">现金消费金额（单位：美元）为0表示用其他方式付费</param>
    /// <param name="pId"></param>
    /// <param name="source">付费渠道</param>
    public static void PayFor(double cash, string pId, Umeng.GA.PaySource source)
    {
        if (canUse)
        {
            Umeng.GA.Pay(cash, source, pId, 1, 0);
        }
    }

    /// <summary>
    /// 购买药剂
    /// </summary>
    /// <param name="drugLevel">药剂等级</param>
    /// <param name="diamond">花费钻石</param>
    /// <param name="count">购买数量</param>
    public static void BuyExpDrug(int drugLevel, int diamond, int count)
    {
        if (canUse)
        {
            // Ints become decimal text by concatenation, e.g. drugLevel 3 becomes "3". Add would
            // throw on a repeated key, and the keys here are fixed and distinct, so it does not.
            System.Collections.Generic.Dictionary<string, string> eventKVs = new System.Collections.Generic.Dictionary<string, string>();
            eventKVs.Add("drugLevel", drugLevel + "");
            eventKVs.Add("diamond", diamond + "");
            eventKVs.Add("count", count + "");
            Umeng.Analytics.Event(GAEventConst.BUY_EXP_DRUG, eventKVs);
        }
    }

    /// <summary>
    /// 购买背包
    /// </summary>
    /// <param name="pageIndex">背包页数</param>
    /// <param name="diamond">消耗钻石</param>
    public static void BuyBagPage(int pageIndex, int diamond)
    {
        if (canUse)
        {
            System.Collections.Generic.Dictionary<string, string> eventKVs = new System.Collections.Generic.Dictionary<string, string>();
            eventKVs.Add("pageIndex", pageIndex + "");
            eventKVs.Add("diamond", diamond + "");
            Umeng.Analytics.Event(GAEventConst.BUY_BAG_PAGE, eventKVs);
        }
    }

    /// <summary>
    /// 购买魔豆
    /// </summary>
    /// <param name="count"></param>
    /// <param name="diamond"></param>
    public static void BuyMagicBean(int count, int diamond)
    {
        if (canUse)
        {
            System.Collections.Generic.Dictionary<string, string> eventKVs = new System.Collections.Generic.Dictionary<string, string>();
            eventKVs.Add("count", count + "");
            eventKVs.Add("diamond", diamond + "");
            Umeng.Analytics.Event(GAEventConst.BUY_MAGIC_BEAN, eventKVs);
        }
    }

    /// <summary>
    /// 购买耐力
    /// </summary>
    /// <param name="count"></param>
    /// <param name="diamond"></param>
    public static void BuyPhyPower(int count, int diamond)
    {
        if (canUse)
        {
            System.Collections.Generic.Dictionary<string, string> eventKVs = new System.Collections.Generic.Dictionary<string, string>();
            eventKVs.Add("count", count + "");
            eventKVs.Add("diamond", diamond + "");
            Umeng.Analytics.Event(GAEventConst.BUY_PHY_POWER, eventKVs);
        }
    }

    /// <summary>
    /// 购买装备
    /// </summary>
    /// <param name="itemName"></param>
    /// <param name="itemLevel"></param>
    /// <param name="diamond"></param>
    public static void BuyEquipmentUseDiamond(string itemName, int itemLevel, int diamond)
    {
        if (canUse)
        {
            System.Collections.Generic.Dictionary<string, string> eventKVs = new System.Collections.Generic.Dictionary<string, string>();
            // itemName goes in as it is, so a null name stays null, unlike values written with +
            // "", which turn null into an empty string.
            eventKVs.Add("itemName", itemName);
            eventKVs.Add("itemLevel", itemLevel + "");
            eventKVs.Add("diamond", diamond + "");
            Umeng.Analytics.Event(GAEventConst.BUY_EQUIPMENT_USE_DIAMOND, eventKVs);
        }
    }

    public static void BuyEquipmentUseGold(string itemName, int itemLevel, int gold)
    {
        if (canUse)
        {
            // Same layout as BuyEquipmentUseDiamond, but the cost goes under the key "gold" and
            // the event id differs.
            System.Collections.Generic.Dictionary<string, string> eventKVs = new System.Collections.Generic.Dictionary<string, string>();
            eventKVs.Add("itemName", itemName);
            eventKVs.Add("itemLevel", itemLevel + "");
            eventKVs.Add("gold", gold + "");
            Umeng.Analytics.Event(GAEventConst.BUY_EQUIPMENT_USE_GOLD, eventKVs);
        }
    }

    /// <summary>
    /// 购买金币
    /// </summary>
    /// <param name="gold"></param>
    /// <param name="diamond"></param>
    public static void BuyGoldUseDiamondint(int gold, int diamond)
    {
        if (canUse)
        {
            System.Collections.Generic.Dictionary<string, string> eventKVs = new System.Collections.Generic.Dictionary<string, string>();
            eventKVs.Add("gold", gold + "");
            eventKVs.Add("diamond", diamond + "");
            Umeng.Analytics.Event(GAEventConst.BUY_GOLD_USE_Diamond, eventKVs);
        }
    }

    /// <summary>
    /// 抽奖
    /// </summary>
    /// <param name="level">Market等级</param>
    /// <param name="type">抽奖的类型 gold diamond</param>
    public static void Gamble(string level, string type)
    {
        if (canUse)
        {
            System.Collections.Generic.Dictionary<string, string> eventKVs = new System.Collections.Generic.Dictionary<string, string>();
            // Both arguments are already strings; the + "" only turns a null into an empty string.
            eventKVs.Add("level", level + "");
            eventKVs.Add("type", type + "");
            Umeng.Analytics.Event(GAEventConst.SHOP_GAMBLE, eventKVs);
        }

    }


    /// <summary>
    /// 英雄出战
    /// </summary>
    /// <param name="hero"></param>
    /// <param name="level"></param>
    public static void HeroGoBattle(string hero, int level, string mapName)
    {
        if (canUse)
        {
            System.Collections.Generic.Dictionary<string, string> eventKVs = new System.Collections.Generic.Dictionary<string, string>();
            // hero goes through + "" but mapName does not, so only a null hero becomes empty text.
            eventKVs.Add("hero", hero + "");
            eventKVs.Add("level", level + "");
            eventKVs.Add("mapName", mapName);
            Umeng.Analytics.Event(GAEventConst.HERO_GO_BATTLE, eventKVs);
        }
    }

    /// <summary>
    /// 购买次数进入战斗
    /// </summary>
    /// <param name="levelName"></param>
    /// <param name="diamond"></param>

    public static void EnterLevelUseDiamond(string levelName, int diamond)
    {
        if (canUse)
        {
            System.Collections.Generic.Dictionary<string, string> eventKVs = new System.Collections.Generic.Dictionary<string, string>();
            // levelName is stored under the key "level", the same key Gamble uses for its level
            // argument.
            eventKVs.Add("level", levelName);
            eventKVs.Add("diamond", diamond + "");
            Umeng.Analytics.Event(GAEventConst.ENTER_LEVEL_USE_DIAMOND, eventKVs);
        }
    }

    /// <summary>
    /// 英雄在战斗中死亡
    /// </summary>
    /// <param name="heroName"></param>
    /// <param name="heroLevel"></param>
    /// <param name="mapName"></param>
    public static void HeroDie(string heroName, int heroLevel, string mapName)
    {
        if (canUse)
        {
            System.Collections.Generic.Dictionary<string, string> eventKVs = new System.Collections.Generic.Dictionary<string, string>();
            eventKVs.Add("heroName", heroName);
            // These keys end in a colon, so they differ from the "level" and "mapName" keys that
            // HeroGoBattle sends.
            eventKVs.Add("level:", heroLevel + "");
            eventKVs.Add("mapName:", mapName);
            Umeng.Analytics.Event(GAEventConst.HERO_DIE, eventKVs);
        }
    }
}
