/*
 * Base for tips that deactivate themselves on any left mouse press in Update.
 */
using UnityEngine;

public abstract class UISimpleTip : MonoBehaviour {
    public abstract void Show();

    protected virtual void Update() {
        if(Input.GetMouseButtonDown(0)){
            gameObject.SetActive(false);
        }
    }
}
