/*
 * A click plays a sound, clears the current bag slot selection and opens the bag manager panel;
 * disabling this button closes that panel when it exists.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/**
 * 物品排序按钮
 */
public class UIItemSortBtt:MonoBehaviour, IPointerClickHandler {

	//鼠标按下的音效
	public SoundData sound;
	public UIBagItemPanel itemPanel;

	public void OnPointerClick (PointerEventData eventData)
	{
		GlobalSoundManager.instance.PlaySound(sound);
		UIBagItemBtt.CancelCurrentBttSelect() ;
		UIBagManagerPanel.instance.Show(true) ;
	}

	void OnDisable() {
		if(UIBagManagerPanel.instance != null) {
			UIBagManagerPanel.instance.Show(false);
		}
	}
}
