/*
 * Each frame, enables the Canvas and its CanvasScaler when at least one monitored target is active
 * in the hierarchy, and disables both when none are.
 */
using UnityEngine;

public class CanvasManager : MonoBehaviour {
    public GameObject[] monitorTargets;
    private Canvas _canvas;
    private UnityEngine.UI.CanvasScaler _canvasScaler;
    private bool _temp;
    void Awake() {
        _canvas=GetComponent<Canvas>();
        _canvasScaler=GetComponent<UnityEngine.UI.CanvasScaler>();
    }
	void Update () {
        _temp=false;
        for(int i=0;i<monitorTargets.Length;i++){
            // Null slots are skipped, so an empty or all-null array keeps the canvas off.
            if(monitorTargets[i]!=null&&monitorTargets[i].activeInHierarchy){
                _temp=true;
                break;
            }
        }
        EnableCanvas(_temp);
	}
    private void EnableCanvas(bool enable){
        _canvas.enabled=enable;
        _canvasScaler.enabled=enable;
    }
}
