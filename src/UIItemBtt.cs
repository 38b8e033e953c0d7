/*
 * Base for item slot buttons: it holds the icon image and the current item entity, which
 * subclasses assign through SetItem.
 */
using UnityEngine;

public abstract class UIItemBtt : MonoBehaviour
{

    public UnityEngine.UI.Image icon;

    protected ItemEntity _itemEntity;
    public ItemEntity item
    {
        get
        {
            return _itemEntity;
        }
    }

    public abstract void SetItem(ItemEntity newItem);
   
}
