/*
 * Relays the magic-arrow-finished animation call to one replaceable callback, doing nothing when
 * none is set.
 */
using UnityEngine;
using System;

public class DeloraAniExtention : MonoBehaviour {
    public Action OnFinishMagicArrowEvent;

    public void OnFinishMagicArrow() {
        if (OnFinishMagicArrowEvent != null) {
            OnFinishMagicArrowEvent();
        }
    }
    public void SetOnFinishMagicArrowEvent(Action OnFinish) {
        this.OnFinishMagicArrowEvent = OnFinish;
    }
}
