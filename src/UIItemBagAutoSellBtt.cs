/*
 * Toggle bound to value 1 of the archive's petStatus field, shown as on only while the field holds
 * 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIItemBagAutoSellBtt : MonoBehaviour
{
    private Toggle _toggle;
    void Awake()
    {
        _toggle = GetComponent<Toggle>();
        _toggle.onValueChanged.AddListener(OnValueChange);
    }
    void OnEnable()
    {
        if (GameManager.archive.otherData.petStatus == 1)
        {
            _toggle.isOn = true;
        }
        else
        {
            _toggle.isOn = false;
        }
    }
    void OnValueChange(bool value)
    {
        if (value)
        {
            GameManager.archive.otherData.petStatus = 1;
        }
        else
        {
            // Reset only when the field still holds 1, so unchecking doesn't wipe the value 2
            // written by the auto-decompose toggle, which shares the field.
            if (GameManager.archive.otherData.petStatus == 1)
            {
                GameManager.archive.otherData.petStatus = 0;
            }
        }
    }
}
