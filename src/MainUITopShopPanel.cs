/*
 * Shows the iOS shop on iPhone and the Android shop on every other platform, decided once in
 * Awake.
 */
using UnityEngine;

public class MainUITopShopPanel : MonoBehaviour
{
	public GameObject androidShop;

	public GameObject iosShop;

	void Awake(){
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			androidShop.SetActive(false);
			iosShop.SetActive(true);
		}
		else{
			androidShop.SetActive(true);
			iosShop.SetActive(false);
		}
	}
}
