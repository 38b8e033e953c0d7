/*
 * Each frame, enables this object's Image only while the Toggle on its parent transform is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIToggleLightBorder : MonoBehaviour {
    Toggle toggle;
    Image border;

    void Awake()
    {
        toggle = transform.parent.GetComponent<Toggle>();
        border = GetComponent<Image>();
    }

    void Update()
    {
        border.enabled = toggle.isOn;

    }
}
