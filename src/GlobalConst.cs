/*
 * Compile-time constants shared across the game: a date format, resource paths, language defaults,
 * string prefixes, and numeric caps for maps, items, stars and page sizes. Being const, each value
 * is copied into the code that uses it, so changing one needs those callers recompiled.
 */
using UnityEngine;

public class GlobalConst
{

	/// <summary>
	/// Uses 24-hour HH and zero-padded fields, so strings in this format sort chronologically as
	/// plain text.
	/// </summary>
	public const string DATE_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

	//单边左面敌人个数
	public const int LEFT_MAX_ENIMY_COUNT = 2;

	//单边右面敌人个数
	public const int RIGHT_MAX_ENIMY_COUNT = 2;

	public const LanguageType DEFAULT_LANGUAGE = LanguageType.English;
	public const string DEFAULT_LANGUAGE_FILE = "Languages/zh-cn";

	public const string SKILL_PRE="skill";
	public const string PSKILL_PRE="pskill";
	public const string ITEM_PRE="item";
    public const string SUIT_PRE = "suit";
	public const string UI_PRE="ui";
	public const string EFFECT_PRE="effect";
	public const string DESCRIPTION_PRE="des";
    public const string BAIKE_DESCRIPTION_PRE = "bkdes";
	public const string ALIAS_PRE="alias";
	public const string ITEM_ALIAS_PRE_PRE="aliaspre";
	
	public const string CONFIG_FILE="config"; 

	public const int SKILL_MAX_LEVEL = 20;

	/// <summary>
	/// The editor asset path of the same prefab that MAPS_INFO_CONFIG_LOAD_PATH names for
	/// Resources.Load, which takes paths relative to a Resources folder and without the extension;
	/// keep the two in step.
	/// </summary>
	public const string MAPS_INFO_CONFIG_PATH = "Assets/Mini/Resources/Init/MapInfos.prefab";
	public const string RESOURCE_PATH = "Assets/Mini/Resources";

	public const string MAPS_INFO_CONFIG_LOAD_PATH = "Init/MapInfos";

	public const string USER_ICON_PATH="Init/UIInitConfig";

	public const int MAP_MAX_CHA_COUNT = 4;
	public const int MAP_MAX_HERO_COUNT = 3;
	public const int MAP_MAX_PSKILL_COUNT = 3;
	public const float MAP_EXP_DISCOUNT = 0.1f;
	public const float MAP_GOLD_DISCOUNT = 0.2f;
	public const float MAP_DIAMOND_DISCOUNT = 0.2f;

	public const string LOCAL_VERSION = "LocalVersion";

	public const string LOCAL_VEDIO_DATA = "LocalVedioData";
	public const int SAVE_USED_USERS_COUNT = 4;

	public const string SHADER_STAY_TAG = "ShaderStay";

    public const string SECURITY_SALT = "YOUR_SECURITY_SALT";

    public const int NOT_EQUIPMENT_ITEM_MAX_COUNT = 999;
    
    public const int EQUIPMENT_MAX_STAR = 5;
    public const int HERO_MAX_STAR = 5;

    public const int EQUIPMENT_MAX_SLOT = 3;

    public const int MAX_FINISH_MAP_DIAMOND = 30;

    public const int STORE_PAGE_SIZE = 12;
    public const int BAG_PAGE_SIZE = 12;
}
