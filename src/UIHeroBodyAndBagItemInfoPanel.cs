/*
 * Shows an equipped item and a bag item side by side in two tips. Asking again for the same pair
 * while open hides the panel, and when autoHide is set the panel closes on a click released
 * outside both tips.
 */
using UnityEngine;

public class UIHeroBodyAndBagItemInfoPanel : MonoBehaviour
{
    public UIItempTip bodyItemInfo;
    public UIItempTip bagItemInfo;
    public bool autoHide;

    private bool _new;
    ItemEntity _bodyItem;
    ItemEntity _bagItem;
    public void Show(ItemEntity bodyItem, ItemEntity bagItem)
    {
        if (gameObject.activeInHierarchy && _bodyItem == bodyItem && _bagItem == bagItem)
        {
            gameObject.SetActive(false);
            return;
        }
        _bodyItem = bodyItem;
        _bagItem = bagItem;
        // Marks the first mouse release after opening, so LateUpdate skips it.
        _new = true;
        gameObject.SetActive(true);
        bodyItemInfo.ShowItem(bodyItem, MainUIHeroPanel.instance.currentHero);
        bagItemInfo.ShowItem(bagItem);
    }

    void Start()
    {
        // The child tips stop hiding themselves, so this panel alone decides when both close.
        bodyItemInfo.autoHide = false;
        bagItemInfo.autoHide = false;
    }

    void LateUpdate()
    {
        if (autoHide)
        {
            if (Input.GetMouseButtonUp(0))
            {
                if (_new)
                {//防止激活的时候隐藏
                    _new = false;
                }
                else
                {
                    if (!UITools.IsPointOverGameobject(bodyItemInfo.gameObject) && !UITools.IsPointOverGameobject(bagItemInfo.gameObject))
                    {
                        gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
