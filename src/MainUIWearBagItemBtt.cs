/*
 * Wear button for the hero panel: picks drugClickSound when the panel's current item is a Drug,
 * otherwise equipClickSound, then asks MainUIHeroPanel.WearCurrentItem.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainUIWearBagItemBtt : MonoBehaviour, IPointerClickHandler 
{
    public SoundData cantUseSound;

    public SoundData equipClickSound;
    public SoundData drugClickSound;

	public void OnPointerClick(PointerEventData eventData)
	{
        SoundData clickSound = equipClickSound;
        ItemEntity item = MainUIHeroPanel.instance.currentItem;
        if (item != null)
        {
            BaseItem model = item.itemPre;
            if (model != null && model.type == ItemType.Drug)
            {
                clickSound = drugClickSound;
            }
        }
        // The returned bool decides between the chosen click sound and cantUseSound; with no
        // current item the equip sound is the candidate.
        if (MainUIHeroPanel.instance.WearCurrentItem())
        {
            GlobalSoundManager.instance.PlaySound(clickSound);
        }
        else
        {
            GlobalSoundManager.instance.PlaySound(cantUseSound);
        }
	}
}
