/*
 * Forwards an animation event to the mystic shop result panel so it can finish hiding.
 */
using UnityEngine;

public class ItemShowResultEvent : MonoBehaviour {

    public void FinishHideAni()
    {
        MainUIMysticShopResultItemPanel.instance.FinishHideAni();
    }
}
