/*
 * Eases a background layer each frame toward an offset from its starting anchored position. The
 * offset comes from the manager's gyro-driven x, or from its inspector acceleration sliders in
 * debug mode.
 */
using UnityEngine;

public class LoginBgLayer : MonoBehaviour {
    public float lerpFactor = 0.5f;
    public Vector2 maxOffSet;

    private RectTransform _rt;
    /// <summary>
    /// Captured in Start so offsets are measured from the layout position rather than the drifting
    /// current one.
    /// </summary>
    private Vector2 _originalPos;

    private void Start() {
        _rt = GetComponent<RectTransform>();
        _originalPos = _rt.anchoredPosition;
    }

    private void Update() {
        if(!LoginBgLayerManager.instance.debug) {
            UpdatePos(LoginBgLayerManager.instance.x);
        } else {
            Vector2 lerpPos = Vector2.Lerp(_rt.anchoredPosition, _originalPos + new Vector2(maxOffSet.x * LoginBgLayerManager.instance.accelerationX, maxOffSet.y * LoginBgLayerManager.instance.accelerationY), lerpFactor);
            _rt.anchoredPosition = lerpPos;
        }

    }

    /// <summary>
    /// x in [-1, 1] scales maxOffSet.x, and the vertical offset is zero here. With lerpFactor 0.5
    /// the layer covers half the remaining gap each frame.
    /// </summary>
    private void UpdatePos(float x) {
        Vector2 lerpPos = Vector2.Lerp(_rt.anchoredPosition, _originalPos + new Vector2(maxOffSet.x * x, 0), lerpFactor);
        _rt.anchoredPosition = lerpPos;
    }
}
