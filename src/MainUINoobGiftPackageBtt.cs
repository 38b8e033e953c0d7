/*
 * A click plays the sound, opens giftPanel and lights lightBorder, which HideLightBorder turns off
 * again. On the iPhone player the object turns itself off in Awake after setting instance. Show
 * sets the animator's show bool only when the object is active and the platform is not iPhone.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainUINoobGiftPackageBtt : MonoBehaviour, IPointerClickHandler {
	public SoundData sound;
	public GameObject lightBorder;
	public Animator ani;

	public string levelName;

	public MainUIGiftPanel giftPanel;

	public string showParam = "show";

	private static MainUINoobGiftPackageBtt _instance;
	public static MainUINoobGiftPackageBtt instance {
		get {
			return _instance;
		}
	}

	void Awake () {
		_instance = this;
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			this.gameObject.SetActive(false);
		}
	}

	public void Show (bool value) {
		if (this.gameObject.activeSelf && Application.platform != RuntimePlatform.IPhonePlayer) {
			ani.SetBool(showParam, value);
		}
	}

	public void OnPointerClick (PointerEventData eventData) {
		GlobalSoundManager.instance.PlaySound(sound);
		giftPanel.Show(true);
		lightBorder.SetActive(true);
	}

	public void HideLightBorder () {
		lightBorder.SetActive(false);
	}
}
