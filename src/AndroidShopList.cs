/*
 * Shows the third-party payment object in the shop list only on non-iPhone platforms where
 * AndroidIapStore.canThirdPay is true, and hides it otherwise; the check runs once, when the
 * component wakes.
 */
using UnityEngine;

public class AndroidShopList : MonoBehaviour {
    public GameObject thirdPay;

    void Awake()
    {
        Init();
    }

    void Init()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            thirdPay.SetActive(false);
        }
        else if(AndroidIapStore.canThirdPay)
        {
            thirdPay.SetActive(true);
        }
        else
        {
            thirdPay.SetActive(false);
        }

    }
}
