/*
 * Unity component that holds a named list of item prefabs.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemBag : MonoBehaviour {

    [AutoName]
    public string bagName;
    public List<BaseItem> items = new List<BaseItem>();
}
