/*
 * Sizes a progress bar and its label from a fraction between 0 and 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginLoadMainSceneBar : MonoBehaviour
{
    public RectTransform barRt;
    public Text progressValue;
    public float barMaxWidth;

    /// <summary>
    /// 设置进度，0到1之间的数值
    /// </summary>
    /// <param name="value"></param>
    public void SetProgressValue(float value)
    {
        Vector2 size = barRt.sizeDelta;
        // Example: value 0.25 with barMaxWidth 400 gives a width of 100 and the text "25.00%".
        size.x = value * barMaxWidth;
        barRt.sizeDelta = size;

        string percentValue = (value * 100).ToString("0.00");

        progressValue.text = percentValue + "%";
    }
}
