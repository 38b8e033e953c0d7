/*
 * Shows download progress as a "(now/total)" label, a bar whose width follows a 0 to 1 value, and
 * a percentage with two decimals.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateBar : MonoBehaviour {
    public Text tipValue;
    public RectTransform barRt;
    public Text progressValue;
    public float barMaxWidth;
    public void SetTipValue(int nowValue, int total)
    {
        tipValue.text = "(" + nowValue + "/" + total + ")";
    }

    /// <summary>
    /// 0~1
    /// </summary>
    public void SetProgressValue(float value)
    {
        Vector2 size = barRt.sizeDelta;
        // A value of 0.5 with barMaxWidth 400 gives a width of 200 and the text "50.00%".
        size.x = value * barMaxWidth;
        barRt.sizeDelta = size;
        var valu = (value * 100).ToString("0.00");
        progressValue.text = valu + "%";
    }
}
