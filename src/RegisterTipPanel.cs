/*
 * Shows a short registration message (a general error, a duplicate name or a duplicate alias) and
 * fades it out. Each Show method activates the panel, sets the text and restarts DoShow. DoShow
 * restores full opacity, waits stayTime, fades border, background and text together over
 * fadeOutTime, and then deactivates the panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RegisterTipPanel : MonoBehaviour {
    public Text msg;
    public Image border;
    public Image bg;
    public string errorTip;
    public string mulNameTip;
    public string mulAliasTip;
    public float stayTime = 1f;
    public float fadeOutTime = 0.5f;
    public void ShowError()
    {
        gameObject.SetActive(true);
        msg.text = errorTip;
        // Restarting the coroutine lets a new message reset opacity and timing instead of fading
        // on the old schedule.
        StopCoroutine("DoShow");
        StartCoroutine("DoShow");
    }

    public void ShowMulNameTip()
    {
        gameObject.SetActive(true);
        msg.text = mulNameTip;
        StopCoroutine("DoShow");
        StartCoroutine("DoShow");
    }


    public void ShowMulAliasTip()
    {
        gameObject.SetActive(true);
        msg.text = mulAliasTip;
        StopCoroutine("DoShow");
        StartCoroutine("DoShow");
    }

    IEnumerator DoShow()
    {
        Color borderColor = border.color;
        Color bgColor = bg.color;
        Color textColor = msg.color;
        borderColor.a = 1f;
        bgColor.a = 1f;
        textColor.a = 1f;
        border.color = borderColor;
        bg.color = bgColor;
        msg.color = textColor;
        // Alpha lost per second: a fadeOutTime of 0.5 gives 2, so the fade takes about half a
        // second.
        float addA = 1f / fadeOutTime;
        yield return new WaitForSeconds(stayTime);
        // Only the text alpha is tested; all three alphas start at 1 and drop by the same step, so
        // they reach zero together.
        while (textColor.a > 0f)
        {
            textColor.a -= addA * Time.deltaTime;
            borderColor.a -= addA * Time.deltaTime;
            bgColor.a -= addA * Time.deltaTime;
            border.color = borderColor;
            bg.color = bgColor;
            msg.color = textColor;
            yield return new WaitForEndOfFrame();
        }
        gameObject.SetActive(false);
    }
}
