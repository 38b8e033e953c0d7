/*
 * Adds a twinkling star to an item. Awake clones a shared star prefab under this object and starts
 * a loop that moves and flashes it. Start then tints the star by the item's kind.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemFlash : MonoBehaviour
{
    ItemStar _flashStar;
    static ItemStar starObj;

    void Awake()
    {
        ItemStar pre = itemStarPre;
        if (pre != null)
        {
            _flashStar = Instantiate(pre);
            _flashStar.transform.SetParent(transform);
            _flashStar.transform.localScale = Vector3.one;
            StartCoroutine(RandomPos());
        }
    }

    void Start()
    {
        BaseItem item = GetComponent<BaseItem>();
        if (item != null)
        {
            // Special items take precedence over suit items, which take precedence over the rarity
            // colour.
            if (item.special)
            {
                _flashStar.SetColor(ItemInitUtil.getSpecialColor());
            }
            else if (item.isSuit)
            {
                _flashStar.SetColor(ItemInitUtil.GetSuitColor());
            }
            else
            {
                _flashStar.SetColor(ItemInitUtil.GetColor(item.rarity));
            }
        }
    }

    IEnumerator RandomPos()
    {
        while (true)
        {
            float y = 0;
            // Each step jumps to the other side of 0.27, so consecutive flashes alternate between
            // the upper and lower areas.
            if (_flashStar.transform.localPosition.y > 0.27f)
            {
                y = Random.Range(0.08f, 0.27f);
            }
            else
            {
                y = Random.Range(0.27f, 0.46f);
            }
            _flashStar.transform.localPosition = new Vector3(Random.Range(-0.2f, 0.2f), y, -0.1f);
            _flashStar.Shine();
            float waitTime = Random.Range(2f, 2.2f);
            yield return new WaitForSeconds(waitTime);
        }
    }

    #region 获取ItemStar预设
    /// <summary>
    /// Loads the prefab once and keeps its ItemStar in a static field shared by all instances; if
    /// the load fails, later accesses retry it.
    /// </summary>
    public static ItemStar itemStarPre
    {
        get
        {
            if (starObj == null)
            {
                GameObject itemPre = Resources.Load("EffectAnimations/star") as GameObject;
                if (itemPre != null)
                {
                    starObj = itemPre.GetComponent<ItemStar>();
                }
            }
            return starObj;
        }
    }
    #endregion
}
