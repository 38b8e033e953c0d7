/*
 * Event-id strings, most of which GAUtil passes to Umeng.Analytics.Event. They are static fields
 * rather than const, so reassigning one at runtime changes the id that every later call sends.
 */
using UnityEngine;

public class GAEventConst : MonoBehaviour
{
    public static string RESTART_LEVEL_USE_DIAMOND = "restartLevelUseDiamond";

    public static string ENTER_LEVEL_USE_DIAMOND = "enterLevelUseDiamond";

    public static string HERO_DIE = "hero_die";

    public static string BUY_EXP_DRUG = "buy_exp_drug";

    public static string BUY_BAG_PAGE = "buy_bag_page";

    public static string BUY_MAGIC_BEAN = "buy_magic_bean";

    public static string BUY_PHY_POWER = "buy_phy_power";

    public static string BUY_EQUIPMENT_USE_DIAMOND = "buy_equipment_use_diamond";

    public static string BUY_EQUIPMENT_USE_GOLD = "buy_equipment_use_gold";

    public static string BUY_GOLD_USE_Diamond = "buy_gold_use_diamond";

    public static string HERO_GO_BATTLE = "hero_go_Battle";

    public static string SHOP_GAMBLE = "gamble";
}
