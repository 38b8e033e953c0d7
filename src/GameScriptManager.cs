/*
 * Keeps a registry of live BaseScript objects keyed by string id, gives numeric ids to scripts
 * that register without one, and also tracks characters in a map and a list. Each registered
 * character's death event is routed to MapDropManager.OnCharactorDie, so kills produce drops only
 * for characters that went through Register. The static instance is set in Awake, and BaseScript
 * skips registration while it is still null.
 */
using UnityEngine;
using System.Collections.Generic;
/**
 *
 *  @brief  脚本管理器
 * 
 */
public class GameScriptManager : MonoBehaviour
{
    public static GameScriptManager instance;

    [ReadOnly]
    public int nextScriptId;

    //所有的脚本
    public Dictionary<string, BaseScript> allScriptsMap = new Dictionary<string, BaseScript>();
    //所有的角色
    private Dictionary<string, BaseCharactor> allChasMap = new Dictionary<string, BaseCharactor>();
    public List<BaseCharactor> allChasList = new List<BaseCharactor>();


    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    public void Register(BaseScript script)
    {
        // Ids come from a running counter: the first script without an id gets "0" and the counter
        // moves to 1.
        if (script.id == null || script.id == string.Empty)
        {
            script.id = nextScriptId + string.Empty;
            nextScriptId++;
        }

        if (!allScriptsMap.ContainsKey(script.id))
        {
            allScriptsMap.Add(script.id, script);
        }
        else
        {
            allScriptsMap[script.id] = script;
        }

        if (script is BaseCharactor)
        {
            BaseCharactor cha = (BaseCharactor)script;
            // A character registered under an existing id replaces the previous entry.
            BaseCharactor old;
            // If the same character registers twice, old is that character, so it is removed and
            // unsubscribed before being added back, leaving one list entry and one subscription.
            if (allChasMap.TryGetValue(script.id, out old))
            {
                allChasList.Remove(old);
                old.behaviour.OnDieEvent -= OnCharactorDie;
            }
            allChasMap[script.id] = cha;
            allChasList.Add(cha);
            cha.behaviour.OnDieEvent += OnCharactorDie;
        }
    }

    public void UnRegister(BaseScript script)
    {
        // Membership is checked by value, so a script whose id is now held by a different script
        // leaves that other entry in place.
        if(allScriptsMap.ContainsValue(script))
        {
            allScriptsMap.Remove(script.id);
            if (script is BaseCharactor)
            {
                allChasMap.Remove(script.id);
                allChasList.Remove((BaseCharactor)script);
            }
        }
    }

    public BaseCharactor GetCha(string id)
    {
        if(allChasMap.ContainsKey(id))
        {
            return allChasMap[id];
        }
        return null;
    }

    public BaseScript GetScript(string id)
    {
        if (allScriptsMap.ContainsKey(id))
        {
            return allScriptsMap[id];
        }
        return null;
    }

    void OnCharactorDie(BaseCharactor charactor)
    {
        MapDropManager.OnCharactorDie(charactor);
    }
}
