/*
 * Serializable key and value pairs, held as an inspector-set array on a component.
 */
using UnityEngine;

[System.Serializable]
public class UIKeyValueEntity {
    public string key;
    public string value;
}

public class UIKeyLanguage : MonoBehaviour {
   public UIKeyValueEntity[] values;
}
