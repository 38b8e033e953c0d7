/*
 * Caches ABasePlayerSkill prefab components by name. GetSkill loads one prefab from
 * Resources/PlayerSkills on demand, LoadAll indexes the whole folder once by skillName, and
 * AddPSkill inserts extra skills.
 */
using UnityEngine;
using System.Collections.Generic;

using Syrivel.Utils;
public class PlayerSkillResourceManager : MonoBehaviour
{
    private static Dictionary<string, ABasePlayerSkill> _loadedSkills = new Dictionary<string, ABasePlayerSkill>();

    private static bool loadedAll;
    public static ABasePlayerSkill GetSkill(string skillName)
    {
        if(skillName == null || skillName.Trim() == string.Empty)
        {
            return null;
        }
        ABasePlayerSkill skillTmp = null;
        if (_loadedSkills.ContainsKey(skillName))
        {
            skillTmp = _loadedSkills[skillName];
        }
        else
        {
            GameObject obj = Resources.Load("PlayerSkills/" + skillName) as GameObject;
            if (obj != null)
            {
                skillTmp = obj.GetComponent<ABasePlayerSkill>();
                // The result is cached under the requested name even when the component is
                // missing, so later lookups skip the load and return null.
                _loadedSkills.Add(skillName, skillTmp);
            }
        }
        return skillTmp;
    }

    public static void LoadAll()
    {
        if (loadedAll) return;
        loadedAll = true;
        Object[] pSkills = Resources.LoadAll("PlayerSkills");
        foreach (GameObject obj in pSkills)
        {
            ABasePlayerSkill config = obj.GetComponent<ABasePlayerSkill>();
            // Names already cached by GetSkill or AddPSkill keep their existing entry.
            if (!_loadedSkills.ContainsKey(config.skillName))
            {
                _loadedSkills.Add(config.skillName, config);
            }
        }
    }

    public static Dictionary<string, ABasePlayerSkill> allPSkills
    {
        get
        {
            LoadAll();
            // Returns the live cache, so changes made by callers affect later lookups.
            return _loadedSkills;
        }
    }

    public static void AddPSkill(ABasePlayerSkill pskill)
    {
        if(! _loadedSkills.ContainsKey(pskill.skillName))
        {
            _loadedSkills.Add(pskill.skillName, pskill);
        }
    }
}
