/*
 * Record action button: plays a click sound on each click, and Lock hides it when locked and shows
 * it otherwise.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainUIBattleRecordBtt : MonoBehaviour,IPointerClickHandler
{
	public SoundData clickSound;
	public void OnPointerClick (PointerEventData eventData)
	{
		GlobalSoundManager.instance.PlaySound (clickSound);
	}

	public void Lock(bool _locked)
	{
		if (_locked) 
		{
			gameObject.SetActive(false);
		}
		else
		{
			gameObject.SetActive(true);
		}
	}
}
