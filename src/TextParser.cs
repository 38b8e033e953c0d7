/*
 * Replaces ${...} tokens in skill text with field values read by reflection from a SuperSkill at a
 * given level. ParseObj finds the tokens and ParseProperty strips the brackets. GetPropertyValue
 * then picks the object to read from by the name's prefix, walks dotted sub-fields through its
 * overload, and returns int or float fields as absolute values in text. LoadConfig lazily reads a
 * key-value file of short names to field names and builds the reverse map for GetShortName. The
 * map must be loaded before any short-name lookup, which ParseObj ensures.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine.UI;

// 解析文字中对于属性引用.格式：${p.字段名} p=property 字段名=SuperSkill或者技能含有的字段
public class TextParser : MonoBehaviour
{
    public static string CONFIG_PATH = "init/textParseConfig"; // KV类型配置文件
    public static string PROPERTY_PRE = "p"; // 属性前缀
    public static string EFFECT_PRE = "e"; // 效果缩写
    /// <summary>
    /// _properties maps short name to field name and stays null until the first load; _pShorts
    /// holds the inverse.
    /// </summary>
    static Dictionary<string, string> _properties;
    static Dictionary<string, string> _pShorts = new Dictionary<string, string>();

    public static string Parse(SuperSkill obj, string orgStr, int targetLevel, bool checkShortName)
    {
        // Null text, level 0 or a level above the maximum returns null. Valid levels are used as
        // levelDatas[targetLevel - 1] below.
        if (orgStr == null || targetLevel == 0 || targetLevel > obj.GetMaxLevel())
        {
            return null;
        }
        return ParseObj(obj, orgStr, targetLevel, checkShortName);
    }

    // 解析文字中对于属性引用
    private static string ParseObj(object obj, string orgStr, int targetLevel,
        bool checkShortName)
    {
        string o = (string)orgStr.Clone();
        LoadConfig();
        // Matches "${", one or more non-brace characters, then "}", so nested braces never form a
        // token.
        Regex reg = new Regex("\\${[^{}]+}");
        MatchCollection mc = reg.Matches(o);
        List<string> handled = new List<string>();
        // Replace swaps every occurrence at once, so handled skips repeated tokens. In "${p.a} +
        // ${p.a}", the second match is skipped because the first Replace already covered it.
        for (int i = mc.Count - 1; i >= 0; i--)
        {
            if (!handled.Contains(mc[i].Value))
            {
                o = o.Replace(mc[i].Value, ParseProperty(obj, mc[i].Value,
                    targetLevel, checkShortName));
                handled.Add(mc[i].Value);
            }
        }
        return o;
    }

    public static string GetShortName(string orgName)
    {
        LoadConfig();
        if (_pShorts.ContainsKey(orgName))
            return _pShorts[orgName];
        else
            return orgName;
    }

    private static void LoadConfig()
    {
        if (_properties == null)
        {
            // Config values are turned into keys of _pShorts, so two keys sharing a value would
            // make Add throw.
            _properties = KeyValueUtil.Read(CONFIG_PATH);
            _pShorts.Clear();
            // key converse value and value converse key
            foreach (KeyValuePair<string, string> item in _properties)
            {
                _pShorts.Add(item.Value, item.Key);
            }
        }
    }

    public static void ReloadConfig()
    {
        // Unlike LoadConfig, this rereads the file unconditionally and picks up any changes.
        _properties = KeyValueUtil.Read(CONFIG_PATH);
        _pShorts.Clear();
        // key converse value and value converse key
        foreach (KeyValuePair<string, string> item in _properties)
        {
            _pShorts.Add(item.Value, item.Key);
        }
    }

    private static string ParseProperty(object obj, string orgPName, int targetLevel, bool checkShortName)
    {
        string pName = ParsePropertyName(orgPName);
        string pValue = GetPropertyValue(obj, pName, targetLevel, checkShortName);
        return pValue;
    }

    private static string GetPropertyValue(object obj, string pName, int targetLevel, bool checkShortName)
    {
        string processPName = pName;
        object cur = obj;
        // Only SuperSkill objects are handled; anything else returns null.
        if(obj is SuperSkill)
        {
            SuperSkill superSkill = (SuperSkill)obj;
            // Only "cl" and names containing a dot past index 0 take the prefix routes below; any
            // other plain name is looked up straight on the skill object.
            if (processPName.IndexOf(".") > 0 || processPName == "cl")
            {
                // An "l." name reads from the level data and may walk further dotted names through
                // the overload. Its result is returned here, skipping the shared short-name and
                // field lookup below.
                if (processPName.StartsWith("l."))
                {
                    cur = superSkill.GetLevelData(targetLevel);
                    processPName = processPName.Substring(2);
                    // 绝对值处理
                    object v = GetPropertyValue(cur, processPName, checkShortName);
                    Type t = v.GetType();
                    if (t == typeof(float))
                    {
                        v = Mathf.Abs((float)v);
                    }
                    else if (t == typeof(int))
                    {
                        v = Mathf.Abs((int)v);
                    }
                    return v.ToString();
                }
                else if (obj is PropertyAuraSkill)
                {
                    PropertyAuraSkill pas = (PropertyAuraSkill)obj;
                    if (processPName.StartsWith("p."))
                    {
                        cur = pas.levelDatas[targetLevel - 1];
                        processPName = processPName.Substring(2);
                    }
                    else if (processPName == "cl")
                    {
                        // "cl" returns the level requirement directly, without reflection.
                        return pas.characorLevelNeeds[targetLevel - 1] + string.Empty;
                    }
                }
                else if (obj is BaseSkill)
                {
                    BaseSkill bs = (BaseSkill)obj;
                    if (processPName.StartsWith("p."))
                    {
                        cur = bs.levelDatas[targetLevel - 1].property;
                        processPName = processPName.Substring(2);
                    }
                    else if (processPName == "cl")
                    {
                        return bs.levelDatas[targetLevel - 1].charactorLevelNeed + string.Empty;
                    }
                    else
                    {
                        // The single character at index 2 is the effect index, so only effects 0
                        // to 9 are addressable. The field path resumes at index 5.
                        int index = int.Parse(processPName.Substring(2, 1));
                        processPName = processPName.Substring(5);
                        // An index past the level's effects reads from a new EffectEntity, which
                        // yields that type's default field values.
                        if (index >= bs.levelDatas[targetLevel - 1].effectDatas.Count)
                        {
                            cur = new EffectEntity();
                        }
                        else
                        {
                            cur = bs.levelDatas[targetLevel - 1].effectDatas[index];
                        }
                        // "b." redirects to the effect's buff property, and "bc." redirects to its
                        // continuing buff property.
                        if (processPName.StartsWith("b."))
                        {
                            EffectEntity temp = (EffectEntity)cur;
                            cur = temp.buffProperty;
                            processPName = processPName.Substring(2);
                        }
                        if (processPName.StartsWith("bc."))
                        {
                            EffectEntity temp = (EffectEntity)cur;
                            cur = temp.continueBuffProperty;
                            processPName = processPName.Substring(3);
                        }
                    }
                }
            }
            // Short-name mapping happens after the prefixes are stripped, so it applies only to
            // the remaining field name.
            if (checkShortName && _properties.ContainsKey(processPName))
            {
                processPName = _properties[processPName];
            }

            Type t4 = cur.GetType();
            // Only fields, public or private, are looked up, not C# properties.
            FieldInfo field = t4.GetField(processPName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            object fv = field.GetValue(cur);
            // Signs are dropped from float and int values; any other type is returned through
            // ToString unchanged.
            Type t2 = fv.GetType();
            // 绝对值处理
            if (t2 == typeof(float))
            {
                fv = Mathf.Abs((float)fv);
            }
            else if (t2 == typeof(int))
            {
                fv = Mathf.Abs((int)fv);
            }
            return fv.ToString();
        }
        return null;
    }

    // 用于处理子属性
    private static object GetPropertyValue(object obj, string pName, bool checkShortName)
    {
        // Splits at the first dot: "a.b.c" reads field a, then recurses with "b.c". Each segment
        // is mapped through _properties when checkShortName is set.
        int index = pName.IndexOf(".");
        if (index > 0)
        {
            string subName = pName.Substring(0, index);
            string subPName = pName.Substring(index + 1);
            if (checkShortName && _properties.ContainsKey(subName))
            {
                subName = _properties[subName];
            }
            Type t1 = obj.GetType();
            FieldInfo field1 = t1.GetField(subName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            object fv1 = field1.GetValue(obj);
            return GetPropertyValue(fv1, subPName, checkShortName);
        }
        else
        {
            if (checkShortName && _properties.ContainsKey(pName))
            {
                pName = _properties[pName];
            }
            Type t = obj.GetType();
            FieldInfo field = t.GetField(pName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            object fv = field.GetValue(obj);
            return fv;
        }
    }

    // 提取属性名
    private static string ParsePropertyName(string pStr)
    {
        // "${p.atk}" has length 8, so Substring(2, 5) drops the leading "${" and the closing
        // brace, giving "p.atk".
        string pN = pStr.Substring(2, pStr.Length - 3);
        return pN;
    }
}
