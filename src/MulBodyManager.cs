using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Swaps a character between alternative body objects depending on equipment. OnChaInit picks the
/// first body whose required items are all present by item name in a hero entity's items, and uses
/// body 0 when none matches. GetIcon and GetIconDirect use the same matching to return that body's
/// icon, checking either a given entity or the character's current item manager. Awake must run
/// before ChangeBody, which uses the cached BaseCharactor.
/// </summary>
public class MulBodyManager : MonoBehaviour {
    [Header("第一个身体必须为默认身体,相应的装备名称与图标可以不填")]
    public ItemAndBody[] bodies;

    private BaseCharactor cha;

    void Awake() {
        cha = GetComponent<BaseCharactor>();
    }

    /// <summary>
    /// Invalid indexes and null entries are ignored.
    /// </summary>
    public void ChangeBody(int index)
    {
        if (bodies.Length > 0 && index >= 0 && index < bodies.Length && bodies[index] != null)
        {
            // Stops listening to animation events before bodyRoot changes and listens again after
            // the swap, so the listener follows the new body.
            cha.behaviour.StopListenAniEvent();

            // The old body's local scale is copied onto the new one, so size and any flip carry
            // over.
            var scale = cha.bodyRoot.transform.localScale;
            cha.bodyRoot.gameObject.SetActive(false);
            cha.bodyRoot = bodies[index].body;
            cha.bodyRoot.gameObject.SetActive(true);
            cha.bodyRoot.transform.localScale = scale;

            cha.behaviour.ListenAniEvent();
        }
    }

    public void OnChaInit(HeroEntity entity) {        
        var flag = false;
        for (int i = 0; i < bodies.Length; i++)
        {
            // A body with an empty item list is never matched by item, so it is chosen only as the
            // fallback.
            if (bodies[i].items.Count > 0)
            {
                var hasAll = true;
                for (int j = 0; j < bodies[i].items.Count; j++)
                {
                    var hasThis = false;
                    for (int k = 0; k < entity.items.Count; k++)
                    {
                        // Items match by name only, so two different instances with the same
                        // itemName count as the same item. Null items are skipped.
                        if (entity.items[k] != null && entity.items[k].itemName == bodies[i].items[j].itemName)
                        {
                            hasThis = true;
                            break;
                        }
                    }
                    if (!hasThis)
                    {
                        hasAll = false;
                        break;
                    }
                }
                // The first fully matching body wins, in array order: if body 1 needs Sword and
                // Shield but the hero has only Sword, body 1 is skipped and body 2 is checked
                // next.
                if (hasAll)
                {
                    ChangeBody(i);
                    flag = true;
                    break;
                }
            }
        }
        // Falls back to body 0 when nothing matched.
        if (!flag)
        {
            ChangeBody(0);
        }
    }

    /// <summary>
    /// Unlike OnChaInit there is no fallback, so it returns null when no body with required items
    /// matches.
    /// </summary>
    public Sprite GetIcon(HeroEntity entity)
    {
        for (int i = 0; i < bodies.Length; i++ )
        {
            if (bodies[i].items.Count > 0)
            {
                var hasAll = true;
                for (int j = 0; j < bodies[i].items.Count; j++)
                {
                    var hasThis = false;
                    for (int k = 0; k < entity.items.Count; k++)
                    {
                        if (entity.items[k] != null && entity.items[k].itemName == bodies[i].items[j].itemName)
                        {
                            hasThis = true;
                            break;
                        }
                    }
                    if (!hasThis)
                    {
                        hasAll = false;
                        break;
                    }
                }
                if (hasAll)
                {
                    return bodies[i].icon;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Same matching as GetIcon, but against the items held by the character's item manager rather
    /// than a given entity.
    /// </summary>
    public Sprite GetIconDirect()
    {
        for (int i = 0; i < bodies.Length; i++)
        {
            if (bodies[i].items.Count > 0)
            {
                var hasAll = true;
                for (int j = 0; j < bodies[i].items.Count; j++)
                {
                    var hasThis = false;
                    for (int k = 0; k < cha.itemManager.items.Count; k++)
                    {
                        if (cha.itemManager.items[k] != null && cha.itemManager.items[k].itemName == bodies[i].items[j].itemName)
                        {
                            hasThis = true;
                            break;
                        }
                    }
                    if (!hasThis)
                    {
                        hasAll = false;
                        break;
                    }
                }
                if (hasAll)
                {
                    return bodies[i].icon;
                }
            }
        }
        return null;
    }

    [Serializable]
    public class ItemAndBody { 
        public CharactorBody body;

        public Sprite icon;

        public List<ABaseItem> items = new List<ABaseItem>();
    }
}
