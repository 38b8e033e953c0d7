/*
 * Keeps a character's items in an indexed slot list and groups suit items into one shared SuitItem
 * per suit name. Init fills the slots from inspector-assigned templates. Each item placed in a
 * slot goes through WrapItem, which parents it under this manager, registers it under a slot-based
 * id, hides it and attaches it to its suit. Removal detaches the item from its suit and empties
 * its slot. The manager also lets every item and suit modify outgoing hurt data and sums their
 * property bonuses.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharactorItemManager : MonoBehaviour
{
	/// <summary>
	/// Read-only alias of the character passed to Init.
	/// </summary>
	public BaseCharactor cha
	{
		get
		{
			return charactor;
		}
	}

	[Header("角色预制初始化即就捅有的物品")]
	[Tooltip("角色预制初始化即就捅有的物品")]
	public BaseItem[] itemsPres;

    [System.NonSerialized]
	public List<BaseItem> items = new List<BaseItem>(); 
	/// <summary>
	/// One SuitItem per suit name, created on demand when the first item of that suit is wrapped.
	/// </summary>
	public Dictionary<string,SuitItem> suits = new Dictionary<string, SuitItem>();
    private BaseCharactor charactor;

	
    
    public void Init(BaseCharactor cha)
    {
        charactor = cha;
		for (int i = 0; i < itemsPres.Length; i++) 
		{
			if (itemsPres [i] != null) 
			{
				BaseItem item = null;
				// A template that is already a child of this manager is used as is; any other
				// template is cloned.
				if(itemsPres[i].transform.parent == this.transform)
				{
					item = itemsPres[i];
				}
				else				
				{
					item = Instantiate<BaseItem> (itemsPres [i]);
				}
				item.gameObject.SetActive(true);
				items.Add (item);
				WrapItem (item);	

				// A template placed directly under the character object is deactivated so that
				// only the wrapped item stays active.
				if(itemsPres[i].transform.parent == charactor.transform)
				{
					itemsPres [i].gameObject.SetActive (false);
				}
			}
		}
    }
	public BaseItem GetItemAt(int index)
	{
        // Out-of-range indices return null instead of throwing; slots inside the range may also
        // hold null.
        if (index >= items.Count || index < 0)
        {
            return null;
        }
		return items [index];
	}

    public BaseItem GetItemByName(string itemName)
    {
        for (int i = 0; i < items.Count; i++ )
        {
            if (items[i] != null && items[i].itemName == itemName)
            {
                return items[i];
            }
        }
        return null;
    }

	public bool SetItem(int index,BaseItem item)
	{
        if (index < 0)
        {
            return false;
        }
        // Beyond the end of the list, the gap is filled with empty slots. Example: with 2 items
        // and index 5, nulls go into slots 2 to 4 and the item into slot 5.
        if (index >= items.Count)
		{
			for (int i = items.Count ; i< index; i++) 
			{
				items.Add (null);
			}
			items.Add (item);
            WrapItem(item);
			return true;
		}
		else
		{
            // The previous occupant is detached from its suit and removed before the slot is
            // overwritten. Passing null leaves the slot empty, because WrapItem ignores null.
            if (items[index] != null)
            {
                BaseItem oldItem = items[index];
                OnRemoveItem(oldItem);
                oldItem.RemoveSelf();
            }
            items[index] = item;
            WrapItem(item);

			return true;
		}
	}

    public void Remove(int index)
    {
        // Only indices below Count are handled.
        if (index < items.Count)
        {
            if (items[index] != null)
            {
                BaseItem item = items[index];
                OnRemoveItem(item);
                item.RemoveSelf();
            }
        }
    }

    private void OnRemoveItem(BaseItem item)
    {
        // Drops the item from its suit and removes the suit's dictionary entry once the suit has
        // no items left.
        if (item.itemDrop.suit != null)
        {
            if (suits.ContainsKey(item.itemDrop.suit.suitName))
            {
                SuitItem suit = suits[item.itemDrop.suit.suitName];
                suit.RemoveItem(item);
                if (suit.items.Count == 0)
                {
                    suits.Remove(item.itemDrop.suit.suitName);
                }
            }
        }
        int slot = GetIndex(item);
        if (slot >= 0)
        {
            // The slot is set to null rather than removed, so the indices and registered ids of
            // the other items stay the same.
            items[slot] = null;
        }
    }

    public void ClearAll()
    {

        for (int i = items.Count - 1; i >= 0; i--)
        {    
            if (items[i] != null)
            {
                items[i].RemoveSelf();
            }
        }

        foreach(var suit in suits)
        {
            suit.Value.RemoveSelf();
        }

        suits.Clear();
        items.Clear();

       
        // Destroys any BaseItem objects still under this manager after the lists have been
        // cleared.
        var childItems =  GetComponentsInChildren<BaseItem>();
        for (int i = 0; i < childItems.Length; i++ )
        {
            Destroy((childItems[i]).gameObject);
        }
        
    }

    //查找物品的位置，如果找到则返回位置 找不到则返回-1
    private int GetIndex(BaseItem item)
    {
        // Returns the first slot holding this item, or -1.
        if (items.Contains(item))
        {
            return items.IndexOf(item);
        }
        return -1;
    }

    private void WrapItem(BaseItem item)
    {
        if (item == null)
        {
            return;
        }
        item.transform.SetParent( this.transform);
        // Slot positions are used for the registration id. Example: a character id "7" and slot 2
        // give "7i2".
        item.transform.localPosition = Vector3.zero;

        int index = items.IndexOf(item);
        item.RegisterScript(charactor.id + "i" + index);
        item.itemManager = this;
        item.Hide();

        if (item.isSuit)
        {
            if (!suits.ContainsKey(item.suit.suitName))
            {
                // The first item of a suit clones the suit template under this manager and
                // initialises it with the character; later items of the same suit join that
                // instance.
                SuitItem suit = Instantiate(item.suit);
                suit.transform.SetParent(this.transform);
                suit.transform.localPosition = Vector3.zero;
                suit.Init(charactor);
                suits.Add(item.suit.suitName, suit);
            }

            suits[item.suit.suitName].AddItem(item);
        }
    }

    public SuitItem GetSuit(string suitName)
    {
        if (suits.ContainsKey(suitName))
        {
             return suits[suitName];
        }
        return null;
    }

    public void WrapHurtData(HurtData hd)
    {
        // Each non-null item and then each suit may modify the same HurtData in turn.
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] != null)
            {
                items[i].WrapHurtData(hd);
            }
        }

        foreach (var entity in suits)
        {
            entity.Value.WrapHurtData(hd);
        }
    }
    public virtual PropertyEntity GetPropertyAddition()
    {
        PropertyEntity pEntity = new PropertyEntity();

        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] != null)
            {
                PropertyEntity e = items[i].GetPropertyAddition();
                pEntity += e;
            }
        }
    

        foreach(var entity in suits)
        {
            if(entity.Value != null)
            {
                PropertyEntity e = entity.Value.GetPropertyAddition();
                pEntity += e;
            }
        }
        return pEntity;
    } 
}
