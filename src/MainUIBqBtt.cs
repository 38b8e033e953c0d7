/*
 * Button that opens a panel and highlights itself, with a static instance so the panel can clear
 * the highlight when it closes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class MainUIBqBtt : MonoBehaviour, IPointerClickHandler {
	public SoundData sound;

	public GameObject lightBorder;
	public Animator  ani;
	public GameObject bqPanel;
	private static MainUIBqBtt _instance;
	public static MainUIBqBtt instance {
		get{
			return _instance;
		}
	}
	
	public string showParam = "show";
	
	/// <summary>
	/// The last instance to wake becomes the singleton; it is assigned before the iPhone
	/// deactivation, so it stays reachable there.
	/// </summary>
	void Awake(){
		_instance = this;
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			gameObject.SetActive (false);
		}
	}
	
	/// <summary>
	/// Sets the animator's showParam bool, skipped while inactive or on iPhone.
	/// </summary>
	public void Show(bool value){
		if(gameObject.activeSelf && Application.platform != RuntimePlatform.IPhonePlayer){
			ani.SetBool(showParam,value);
		}
	}

	public void OnPointerClick(PointerEventData eventData){
		GlobalSoundManager.instance.PlaySound (sound);
		bqPanel.SetActive (true);
		lightBorder.SetActive(true);
	}
	
	public void HideLightBorder(){
		lightBorder.SetActive(false);
	}
}
