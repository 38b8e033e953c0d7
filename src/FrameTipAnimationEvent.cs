/*
 * Deactivates its object on Hide, unless FrameTip has been shown again meanwhile.
 */
using UnityEngine;

public class FrameTipAnimationEvent : MonoBehaviour {

    void Hide() {
        if(FrameTip.instance.IsShow == false) {
            gameObject.SetActive(false);
        }
    }
}
