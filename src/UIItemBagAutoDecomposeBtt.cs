/*
 * Toggle that writes 2 to the archive's shared petStatus when on; turning it off resets the field
 * to 0 only if it still holds 2, so a different value set by another control is left alone.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIItemBagAutoDecomposeBtt : MonoBehaviour {
	private Toggle _toggle;
	void Awake()
    {
		_toggle = GetComponent<Toggle>();
		_toggle.onValueChanged.AddListener(OnValueChange);
    }
	void OnEnable()
	{
		if(GameManager.archive.otherData.petStatus == 2)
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
			GameManager.archive.otherData.petStatus = 2;
        }
        else
        {
			if(GameManager.archive.otherData.petStatus == 2)
			{
				GameManager.archive.otherData.petStatus = 0;
			}
        }
	}
}
