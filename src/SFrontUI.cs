/*
 * Enables the Canvas and CanvasScaler each frame only while some monitored target is active in the
 * hierarchy. ClearShow deactivates every target, so the next Update switches the canvas off.
 */
using UnityEngine;

public class SFrontUI : MonoBehaviour {
    public GameObject[] monitorTargets;
    private Canvas _canvas;
    private UnityEngine.UI.CanvasScaler _canvasScaler;
    private bool _temp;

    public void ClearShow() {
        for(int i=0;i<monitorTargets.Length;i++){
            monitorTargets[i].SetActive(false);
        }
    }

    void Awake() {
        _canvas=GetComponent<Canvas>();
        _canvasScaler=GetComponent<UnityEngine.UI.CanvasScaler>();
    }
	void Update () {
        _temp=false;
        for(int i=0;i<monitorTargets.Length;i++){
            if(monitorTargets[i]!=null&&monitorTargets[i].activeInHierarchy){
                _temp=true;
                break;
            }
        }
        EnableCanvas(_temp);
	}
    /// <summary>
    /// A call from outside lasts only until the next Update recomputes the state from the targets.
    /// </summary>
    public void EnableCanvas(bool enable){
        _canvas.enabled=enable;
        _canvasScaler.enabled=enable;
    }
}
