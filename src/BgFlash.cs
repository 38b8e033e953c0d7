/*
 * Shows a full-screen flash using a sprite pinned just in front of the main camera. After a delay
 * it appears at a given alpha and fades linearly until invisible, then the renderer is disabled. A
 * new Flash call cancels any flash still running.
 */
using UnityEngine;
using System.Collections.Generic;

public class BgFlash : MonoBehaviour
{
    public static BgFlash instance;

    private SpriteRenderer sRender;
    void Awake()
    {
        instance = this;
        sRender = GetComponent<SpriteRenderer>();
        transform.SetParent(Camera.main.transform);
        transform.localPosition = new Vector3(0, 0, 1);
    }

    private float beginA;
    private float stayTime;
    public void Flash(float time, float stayTime, float a)
    {
        StopAllCoroutines();
        beginA = a;
        this.stayTime = stayTime;
        StartCoroutine("DoFlash", time);
    }
    private Color tempColor;
    System.Collections.IEnumerator DoFlash(float time)
    {
        yield return new WaitForSeconds(stayTime);
        float a = beginA;
        // Alpha falls linearly. For example, a start of 0.6 over time 0.3 loses 2 per second, so
        // it is gone after about 0.3 s.
        float addA = a / time;
        SetAlpha(a);
        sRender.enabled = true;
        while (a > 0.001f)
        {
            a -= addA * Time.deltaTime;
            SetAlpha(a);
            yield return new WaitForEndOfFrame();
        }
        SetAlpha(0);
        sRender.enabled = false;
    }

    private void SetAlpha(float a)
    {
        tempColor = sRender.color;
        tempColor.a = a;
        sRender.color = tempColor;
    }
}
