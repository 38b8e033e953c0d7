/*
 * Shows a load progress bar. SetProcess clamps a 0 to 1 fraction, prints it as a percentage with
 * one decimal place and scales the bar width from orgWidth. Show resets progress to zero before it
 * activates the bar.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class LoadProcessBar : MonoBehaviour {
    public Text title;
    public RectTransform barRt;
    public Text processValue;

    /// <summary>
    /// Bar width at 100 percent; the bar's width is orgWidth multiplied by the clamped fraction.
    /// </summary>
    public float orgWidth;

    public void Show(bool value) {
        if(value) {
            SetProcess(0);
        }

        gameObject.SetActive(value);
    }

    public void SetProcess(float value) {
        value = value < 0 ? 0 : value;
        value = value > 1 ? 1f : value;

        // Example: 0.4567 becomes 45.67, rounds to 45.7 and is shown as "45.7%". The width becomes
        // orgWidth * 0.4567.
        processValue.text = System.Math.Round(value * 100, 1) + "%";

        Vector2 delta = barRt.sizeDelta;
        delta.x = orgWidth * value;

        barRt.sizeDelta = delta;
    }
}
