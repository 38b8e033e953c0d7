/*
 * Provides static layout helpers. One places a RectTransform directly below another by anchored
 * position; the other resizes a Text to the height its content prefers.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUtil {
    //存档上下 对齐
    public static void UpAndDownAlign(Component upC, Component downC)
    {
        UpAndDownAlign(upC, downC, 0f);
    }

    //使用偏移量
    public static void UpAndDownAlign(Component upC, Component downC, float offset)
    {
        try
        {
            RectTransform upRT = upC.GetComponent<RectTransform>();
            RectTransform downRT = downC.GetComponent<RectTransform>();
            // Example: up at y -20 with height 100 and offset 10 puts down at y -130 with up's x.
            // Any failure is logged instead of thrown.
            downRT.anchoredPosition = upRT.anchoredPosition + new Vector2(0, -upRT.sizeDelta.y - offset);
        }
        catch
        {
            Debug.LogError("上下对齐时出错");
        }
    }
    //根据文字的长度重新调整文本框的高度
    public static void ResetTextHeight(Text text)
    {
        ResetTextHeight(text, 0f);
    }
    public static void ResetTextHeight(Text text, float additionHeight)
    {
        RectTransform rt = text.GetComponent<RectTransform>();
        float preHeigth = text.preferredHeight;
        Vector2 size = Vector2.zero;
        size.x = rt.sizeDelta.x;
        size.y = preHeigth + additionHeight;
        // Width is kept and only the height changes, to preferredHeight plus the extra amount.
        rt.sizeDelta = size;
    }
}
