/*
 * Answers who counts as an enemy or friend of the character that owns this object, by scanning the
 * shared roster in GameScriptManager.instance.allChasList on each query. The owner is looked up
 * once in Awake. Every list property then builds a fresh list by comparing each roster entry's
 * camp with the owner's camp. The plain lists only drop null entries, while the valid variants
 * also require CharactorUtil.IsValid. Friend lists leave out the owner itself, and InEnimies and
 * InFriends test membership against these rebuilt lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class ABaseAttackArea : MonoBehaviour
{
    private BaseCharactor _charactor;

    void Awake()
    {
        // GetComponentInParent also checks this object itself, so the owner may sit here or on any
        // ancestor; charactor stays null until Awake runs.
        _charactor = transform.GetComponentInParent<BaseCharactor>();
    }

    public bool InEnimies(BaseCharactor target)
    {
        if (target != null)
        {
            // The camp test runs first, so a target in the wrong camp returns false without
            // building the whole enemy list.
            if (target.camp != charactor.camp)
            {
                if (enimies.Contains(target))
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        return false;
    }

    public bool InFriends(BaseCharactor target)
    {
        if (target != null)
        {
            if (target.camp == charactor.camp)
            {
                if (friends.Contains(target))
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Builds a new list on every read, so indexing it inside a loop rescans the roster each time.
    /// </summary>
    public List<BaseCharactor> enimies
    {
        get
        {
            List<BaseCharactor> chaList = new List<BaseCharactor>();
            for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
            {
                if (GameScriptManager.instance.allChasList[i] != null && GameScriptManager.instance.allChasList[i].camp != charactor.camp)
                {
                    chaList.Add(GameScriptManager.instance.allChasList[i]);
                }
            }

            return chaList;
        }
    }

    public List<BaseCharactor> validEnimies
    {
        get
        {
            List<BaseCharactor> chaList = new List<BaseCharactor>();
            for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
            {
                if (CharactorUtil.IsValid(GameScriptManager.instance.allChasList[i]) && GameScriptManager.instance.allChasList[i].camp != charactor.camp)
                {
                    chaList.Add(GameScriptManager.instance.allChasList[i]);
                }
            }

            return chaList;
        }
    }

    public List<BaseCharactor> friends
    {
        get
        {
            List<BaseCharactor> chaList = new List<BaseCharactor>();
            for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
            {
                BaseCharactor cha = GameScriptManager.instance.allChasList[i];
                if (cha != null)
                {
                    // Comparing against charactor keeps the owner out of its own friend list.
                    if (cha.camp == charactor.camp && cha != charactor)
                    {
                        chaList.Add(cha);
                    }
                }
            }

            return chaList;
        }
    }

    public List<BaseCharactor> validFriends
    {
        get
        {
            List<BaseCharactor> chaList = new List<BaseCharactor>();
            for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
            {
                BaseCharactor cha = GameScriptManager.instance.allChasList[i];
                if (CharactorUtil.IsValid(cha))
                {
                    if (cha.camp == charactor.camp && cha != charactor)
                    {
                        chaList.Add(cha);
                    }
                }
            }

            return chaList;
        }
    }

    public BaseCharactor charactor
    {
        get
        {
            return _charactor;
        }
    }
}
