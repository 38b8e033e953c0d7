/*
 * Plays clickSound and focuses the InputField on the same GameObject when that field is enabled,
 * or plays noClickSound when it is disabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputFiledSoundBtt : MonoBehaviour, IPointerClickHandler 
{

	public SoundData clickSound;
	public SoundData noClickSound;
	InputField input;

	void Awake(){
		input = GetComponent<InputField>();
	}

	public void OnPointerClick(PointerEventData eventData) 
	{
		if(input.enabled)
		{
			GlobalSoundManager.instance.PlaySound(clickSound);
			input.ActivateInputField();
		}
		else
		{
			GlobalSoundManager.instance.PlaySound(noClickSound);
		}
	}
}
