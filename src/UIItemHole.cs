/*
 * Draws the socket slots of an equipment item as border and icon pairs, dimming slots that hold a
 * resolvable socketed item. The prefab is loaded from Resources once and cached in a static field,
 * and UIDragItemBtt instantiates it per slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItemHole : MonoBehaviour
{
    public GameObject root;
    public Image[] borders;
    public Image[] icons;

    private static UIItemHole _holePre;
    public static UIItemHole holePre
    {
        get
        {
            if (_holePre == null)
            {
                GameObject tempObj = (GameObject)Resources.Load("UI/ItemHole");
                _holePre = tempObj.GetComponent<UIItemHole>();
            }
            return _holePre;
        }
    }

    public float nullAlpha = 1.0f;
    public float notNullAlpha = 0.4f;

    public void Hide()
    {
        root.SetActive(false);
    }
    public void SetItem(ItemEntity item)
    {
        // A null item, a non-equipment item or one without slots hides the whole overlay; a
        // non-null item is expected to have an itemPre.
        if (item != null && item.itemPre.IsEquipment && item.slots != null && item.slots.Count > 0)
        {
            root.SetActive(true);
            // icons must be at least as long as borders. With three borders and two slots, the
            // first filled: pair 0 is drawn at notNullAlpha 0.4, border 1 alone at nullAlpha 1.0,
            // and pair 2 is hidden.
            for (int i = 0; i < borders.Length; i++)
            {
                if (i < item.slots.Count)
                {
                    borders[i].gameObject.SetActive(true);
                    if (item.slots[i] != null)
                    {
                        BaseItem tempItem = ItemResourceManager.GetItem(item.slots[i]);
                        if (tempItem != null)
                        {
                            icons[i].gameObject.SetActive(true);
                            icons[i].sprite = tempItem.icon;
                            SetColorAlpha(borders[i], notNullAlpha);
                            SetColorAlpha(icons[i], notNullAlpha);
                        }
                        else
                        {
                            // A slot id that ItemResourceManager cannot resolve is drawn as empty.
                            icons[i].gameObject.SetActive(false);
                            SetColorAlpha(borders[i], nullAlpha);
                        }
                    }
                    else
                    {
                        icons[i].gameObject.SetActive(false);
                        SetColorAlpha(borders[i], nullAlpha);
                    }
                }
                else
                {
                    borders[i].gameObject.SetActive(false);
                    icons[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            root.SetActive(false);
        }
    }


    void SetColorAlpha(Image sr, float value)
    {
        // Color is a struct, so it is copied, edited and written back.
        Color pan = sr.color;
        pan.a = value;
        sr.color = pan;
    }
}
