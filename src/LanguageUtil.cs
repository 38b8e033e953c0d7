/*
 * Loads localized text from Resources on demand. Each category (UI, other UI, passive skill,
 * skill, character, item, item DLC, achievement, level) is read into its own key-value map the
 * first time its property is used, from a folder chosen by the configured language. Getters return
 * the value for a key or an empty string, and some check a second map as a fallback. Line-based
 * files (loading tips, banned words, per-character speech) drop lines that start with "#" and
 * blank lines. Every cache keeps the language it was loaded with until ReloadAll clears it.
 */
using System.Collections.Generic;
using UnityEngine;

/**
 * 多语言工具类
 */
public class LanguageUtil
{

    private const string ROOT_FOLDER = "Languages/"; //语言文件夹
    private const string ZH_CN = "zh-cn/"; //中文
    private const string EN_US = "en-us/"; //英文
    private const string UI_FILE = "ui"; //ui语言文件
    private const string OTHER_UI_FILE = "otherUI"; //其他ui语言文件
    private const string PSKILL_FILE = "pskill"; //被动技能语言文件
    private const string SKILL_FILE = "skill"; //技能语言文件
    private const string CHA_FILE = "cha"; //角色语言文件
    private const string ITEM_FILE = "item"; //物品语言文件
    private const string ITEM_DLC_FILE = "itemDlc"; //物品DLC物品语言文件
    private const string CJ_FILE = "cj"; //成就语言文件
    private const string LEVEL_FILE = "map"; //关卡语言文件
    private const string LOADING_TIP_FILE = "loadingTip"; //加载提示语句文件
    private const string SPEEK_FOLDER = "chaSpeek/";//角色对话文件夹
    private const string IGNORE_WORDS_FILE = "ignoreWords/words1"; //忽略文本文件

    /// <summary>
    /// Null means not loaded yet; each map is filled by its matching property below.
    /// </summary>
    private static Dictionary<string, string> _uiMap; //ui语言容器
    private static Dictionary<string, string> _otherUIMap; //其他ui语言容器
    private static Dictionary<string, string> _pskillMap; //被动技能语言容器
    private static Dictionary<string, string> _skillMap; //技能语言容器
    private static Dictionary<string, string> _chaMap; //角色语言容器
    private static Dictionary<string, string> _itemMap; //物品语言容器
    private static Dictionary<string, string> _itemDlcMap; //物品DLC语言容器
    private static Dictionary<string, string> _cjMap; //成就语言容器
    private static Dictionary<string, string> _levelMap; //关卡语言容器
    /// <summary>
    /// Created once and cleared in ReloadAll rather than reset to null; it also caches misses as
    /// null entries.
    /// </summary>
    private static Dictionary<string, List<string>> _speekMap = new Dictionary<string, List<string>>(); //角色对话容器
    private static List<string> _ignoreWordsList;//忽略的文本集合

    /***
     * 重新加载所有的语言文件
     */
    public static void ReloadAll()
    {
        // Only clears the caches; the next access to each property reloads its file, so calling
        // this after a language change makes later lookups use the new folder.
        _uiMap = null;
        _otherUIMap = null;
        _pskillMap = null;
        _skillMap = null;
        _chaMap = null;
        _itemMap = null;
        _itemDlcMap = null;
        _cjMap = null;
        _levelMap = null;
        _ignoreWordsList = null;
        _loadingTipList = null;
        _speekMap.Clear();
    }

    //取得语言文件地址，如果没有配置语言环境取中文
    private static string GetLanguageFolder()
    {
        // Any language other than English resolves to zh-cn, e.g. UI text then loads from
        // "Languages/zh-cn/ui".
        string language = ZH_CN;
        if (GameInitConfigUtil.config.language == LanguageType.English)
        {
            language = EN_US;
        }
        return ROOT_FOLDER + language;
    }

    //获取成就显示字符串
    public static string GetCJValue(string key)
    {
        // Missing keys return an empty string, not the key, so callers cannot tell a missing key
        // from an empty value.
        if (cjMap.ContainsKey(key))
        {
            return cjMap[key];
        }
        return string.Empty;
    }

    /***
     * 通过key取得当前语言UI
     */
    public static string GetUIValue(string key)
    {
        // The main UI map is checked first, so a key found in both files takes the ui value;
        // otherUI is loaded only when that lookup misses.
        if (uiMap.ContainsKey(key))
        {
            return uiMap[key];
        }
        if (otherUIMap.ContainsKey(key))
        {
            return otherUIMap[key];
        }
        return string.Empty;
    }

    /***
     * 通过key取得当前语言被动技能
     */
    public static string GetPSkillValue(string key)
    {
        if (pskillMap.ContainsKey(key))
        {
            return pskillMap[key];
        }
        return string.Empty;
    }

    //通过key取得当前语言技能
    public static string GetSkillValue(string key)
    {
        if (skillMap.ContainsKey(key))
        {
            return skillMap[key];
        }
        return string.Empty;
    }

    //通过key获取角色名称
    public static string GetChaValue(string key)
    {
        if (chaMap.ContainsKey(key))
        {
            return chaMap[key];
        }
        return string.Empty;
    }

    //通过key获取道具名称
    public static string GetItemValue(string key)
    {
        // Same fallback: the item file first, the DLC file only on a miss.
        if (itemMap.ContainsKey(key))
        {
            return itemMap[key];
        }
        if (itemDlcMap.ContainsKey(key))
        {
            return itemDlcMap[key];
        }
        return string.Empty;
    }

    //关卡名称
    public static string GetLevelValue(string key)
    {
        if (levelMap.ContainsKey(key))
        {
            return levelMap[key];
        }
        return string.Empty;
    }

    private static List<string> _loadingTipList; //加载过程中提示语句

    private static List<string> loadingTipList
    {
        get
        {
            if (_loadingTipList == null)
            {
                _loadingTipList = new List<string>();
                TextAsset loadingTipText = (TextAsset)Resources.Load(GetLanguageFolder() + LOADING_TIP_FILE); //提示语句文件
                // Lines are split on '\n' only; kept lines are added as they are, untrimmed, and
                // only lines starting with "#" or made of whitespace are dropped.
                string[] tips = loadingTipText.text.Split('\n');
                for (int i = 0; i < tips.Length; i++)
                {
                    if (!tips[i].StartsWith("#") && tips[i].Trim() != string.Empty)
                    {
                        _loadingTipList.Add(tips[i]);
                    }
                }
            }
            return _loadingTipList;
        }
    }

	private static List<string> ignoreWordsList //忽略的文本集合
	{
		get {
			// Loaded from ignoreWords/words1 inside the current language folder, e.g.
			// "Languages/en-us/ignoreWords/words1" for English.
			if (_ignoreWordsList == null) {
				_ignoreWordsList = new List<string> ();
				TextAsset ignoreWordsText = (TextAsset)Resources.Load (GetLanguageFolder () + IGNORE_WORDS_FILE); //忽略文本文件
				string[] ignoreWords = ignoreWordsText.text.Split ('\n');
				for (int i=0; i<ignoreWords.Length; i++) {
					if (!ignoreWords [i].StartsWith ("#") && ignoreWords [i].Trim () != string.Empty) {
						_ignoreWordsList.Add (ignoreWords [i]);
					}
				}
			}
			return _ignoreWordsList;
		}
	}

    /// <summary>
    /// 关卡语言文件
    /// </summary>
    private static Dictionary<string, string> levelMap
    {
        get
        {
            // KeyValueUtil.Read runs again only after ReloadAll resets the field to null; the
            // other maps below follow the same pattern.
            if (_levelMap == null)
            {
                _levelMap = KeyValueUtil.Read(GetLanguageFolder() + LEVEL_FILE);
            }
            return _levelMap;
        }
    }

    //成就语言文件
    private static Dictionary<string, string> cjMap
    {
        get
        {
            if (_cjMap == null)
            {
                _cjMap = KeyValueUtil.Read(GetLanguageFolder() + CJ_FILE);
            }
            return _cjMap;
        }
    }

    //DLC语言文件
    private static Dictionary<string, string> itemDlcMap
    {
        get
        {
            if (_itemDlcMap == null)
            {
                _itemDlcMap = KeyValueUtil.Read(GetLanguageFolder() + ITEM_DLC_FILE);
            }
            return _itemDlcMap;
        }
    }

    private static Dictionary<string, string> itemMap //物品语言文件
    {
        get
        {
            if (_itemMap == null)
            {
                _itemMap = KeyValueUtil.Read(GetLanguageFolder() + ITEM_FILE);
            }
            return _itemMap;
        }
    }

    private static Dictionary<string, string> chaMap // 角色语言文件
    {
        get
        {
            if (_chaMap == null)
            {
                _chaMap = KeyValueUtil.Read(GetLanguageFolder() + CHA_FILE);
            }
            return _chaMap;
        }
    }

    private static Dictionary<string, string> skillMap //技能语言文件
    {
        get
        {
            if (_skillMap == null)
            {
                _skillMap = KeyValueUtil.Read(GetLanguageFolder() + SKILL_FILE);
            }
            return _skillMap;
        }
    }

    private static Dictionary<string, string> pskillMap //被动语言文件
    {
        get
        {
            if (_pskillMap == null)
            {
                _pskillMap = KeyValueUtil.Read(GetLanguageFolder() + PSKILL_FILE);
            }
            return _pskillMap;
        }
    }

    private static Dictionary<string, string> otherUIMap //其他UI语言文件
    {
        get
        {
            if (_otherUIMap == null)
            {
                _otherUIMap = KeyValueUtil.Read(GetLanguageFolder() + OTHER_UI_FILE);
            }
            return _otherUIMap;
        }
    }

    private static Dictionary<string, string> uiMap //通用UI语言文件
    {
        get
        {
            if (_uiMap == null)
            {
                _uiMap = KeyValueUtil.Read(GetLanguageFolder() + UI_FILE);
            }
            return _uiMap;
        }
    }

    //得到一个随机的加载提升语句
    public static string GetLoadingTip()
    {
        string tip = string.Empty;
        // The property is read first so the list is loaded before the field _loadingTipList is
        // used directly below; in the other order the first call would read a null field.
        if (loadingTipList.Count > 0)
        {
            // Random.Range with int arguments excludes the upper bound, so the index stays in
            // 0..Count-1; with 4 tips it picks 0 to 3.
            tip = loadingTipList[Random.Range(0, _loadingTipList.Count)];
        }
        return tip;
    }

	/**
	 * 获取角色说话列表
	 */
    public static List<string> GetChaSpeekList(string chaName)
    {
        // Cached results come back as the same list instance, including a cached null for
        // characters without a speech file.
        if (_speekMap.ContainsKey(chaName))
        {
            return _speekMap[chaName];
        }

        // The path is the language folder plus "chaSpeek/" plus the character name, e.g.
        // "Languages/zh-cn/chaSpeek/" followed by the name.
        string speekFile = GetLanguageFolder() + SPEEK_FOLDER + chaName;
        Object shr = Resources.Load(speekFile);
        if (shr == null)
        {
            // A missing file is remembered as null so Resources.Load is not retried for that name
            // until ReloadAll.
            _speekMap.Add(chaName, null);
            return null;
        }
        TextAsset speekText = (TextAsset)shr;
        string[] speeksArray = speekText.text.Split('\n');

        List<string> speeks = new List<string>();
        for (int i = 0; i < speeksArray.Length; i++)
        {
            if (!speeksArray[i].StartsWith("#") && speeksArray[i].Trim() != string.Empty)
            {
                speeks.Add(speeksArray[i]);
            }
        }
        _speekMap.Add(chaName, speeks);
        return speeks;
    }

	/**
	 * 文本是否合法(是否包含违禁词)，是返回true
	 */
	public static bool ValidateIgnoreWords(string oldStr){
		List<string> words = ignoreWordsList;
		// The text is trimmed first, and each word is tested as a case-sensitive substring, so one
		// word anywhere makes the text invalid; an empty word list makes every text valid.
		oldStr = oldStr.Trim ();
		for (int i=0; i<words.Count; i++) {
			if(oldStr.Contains(words[i])){
				return false;
			}
		}
		return true;
	}

	/**
	 * 替换文本中包含的违禁词
	 */
	public static string ReplaceIgnoreWords(string oldStr){
		List<string> words = ignoreWordsList;
		oldStr = oldStr.Trim ();
		for (int i=0; i<words.Count; i++) {
			// Each occurrence becomes a single "*" whatever its length, e.g. the word "bad" turns
			// "a bad day" into "a * day"; words are applied in file order, so later words see
			// earlier replacements.
			oldStr = oldStr.Replace(words[i],"*");
		}
		return oldStr;
	}

}
