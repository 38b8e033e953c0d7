/*
 * Shows or hides a panel each time Toggle is called. The Animator bool and the played sound both
 * follow the panel's new visibility, and Toggle returns whether the panel is now active.
 */
using UnityEngine;

public class FBottomBtt : MonoBehaviour {
	private Animator ani;

	public string aniParam = "selected";
	public SoundData showSound;
	public SoundData hideSound;

	public GameObject panel;

	void Awake(){
		ani = GetComponent<Animator> ();
	}

	public bool Toggle(){
		ani.SetBool (aniParam,  !panel.gameObject.activeSelf);
		if (panel.activeSelf) {
			GlobalSoundManager.instance.PlaySound (hideSound);
		} else {
			GlobalSoundManager.instance.PlaySound (showSound);
		}
		panel.gameObject.SetActive (!panel.gameObject.activeSelf);
		return panel.gameObject.activeSelf;
	}

}
