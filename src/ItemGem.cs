/*
 * Socketable gem that maps each item type to the property it grants.
 */
using System;
using UnityEngine;


public class ItemGem : StuffItem
{
    public ItemTypeProperty[] typePvalues;

    #region 方法
    /// <summary>
    /// Builds a new pair from the first entry for this item type, so callers can change it freely;
    /// returns null when the type has no entry.
    /// </summary>
    public PropertyValuePair GetProperty(ItemType type)
    {
        PropertyValuePair pvp = null;
        for (int i = 0; i < typePvalues.Length; i++)
        {
            if (typePvalues[i].type == type)
            {
                pvp = new PropertyValuePair();
                pvp.property = typePvalues[i].property;
                pvp.value = typePvalues[i].value;
                break;
            }
        }
        return pvp;
    }
    #endregion
}

[Serializable]
public class ItemTypeProperty
{
    public ItemType type;
    public PropertyType property;
    public float value;
}
