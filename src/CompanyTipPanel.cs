/*
 * Fades a company splash in and out and can fade the whole panel away. DoShow plays the optional
 * audio, makes the background opaque and starts the texts and icon at zero alpha. It then fades
 * the bottom tip in, fades the company tip and icon in together, holds them for companyTipStayTime
 * and fades them out. Last, it invokes the callback. DoHide lowers every alpha together at a rate
 * of 1/hideTime per second and deactivates the panel once the background is transparent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrivel.plugins;
using UnityEngine;
using UnityEngine.UI;

public class CompanyTipPanel : MonoBehaviour
{
    public Image bg;
    public Text bottomTip;
    public Text companyTip;
    public Image companyIcon;

    public float bottomTipFadeTime = 0.5f;
    public float companyTipFadeInTime = 0.5f;
    public float companyTipFadeOutTime = 0.5f;
    public float companyTipStayTime = 0.5f;
    public float hideTime = 0.2f;


    private AudioSource _audio;

    void Awake()
    {
        _audio = GetComponent<AudioSource>();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    IEnumerator DoHide()
    {
        // Yields before reading colors, so the fade starts on a later frame.
        yield return new WaitForSeconds(0);
        Color bgColor = bg.color;
        Color bTipColor = bottomTip.color;
        Color cTipColor = companyTip.color;
        Color cIconColor = companyIcon.color;

        // Example: hideTime 0.2 gives a rate of 5 per second; at 60 fps each frame removes about
        // 0.083 alpha, so about 12 frames.
        float addA = 1f / hideTime;

        // Only the background alpha ends the loop; the other elements share the same step, so they
        // usually reach zero with it or earlier.
        while (bgColor.a > 0)
        {
            bgColor.a -= addA * Time.deltaTime;
            bTipColor.a -= addA * Time.deltaTime;
            cTipColor.a -= addA * Time.deltaTime;
            cIconColor.a -= addA * Time.deltaTime;

            bg.color = bgColor;
            bottomTip.color = bTipColor;
            companyTip.color = cTipColor;
            companyIcon.color = cIconColor;

            yield return new WaitForEndOfFrame();
        }

        gameObject.SetActive(false);
    }

    public void Show(Action OnFinish)
    {
    }

    public void StopShow()
    {
    }

    IEnumerator DoShow(Action OnFinish)
    {
        if (_audio != null)
        {
            _audio.Play();
        }
        bottomTip.gameObject.SetActive(true);
        companyTip.gameObject.SetActive(true);
        companyIcon.gameObject.SetActive(true);

        Color bgColor = bg.color;
        // The background is forced opaque while its child elements start fully transparent, so
        // only the backdrop shows at first.
        bgColor.a = 1;
        bg.color = bgColor;

        Color bTipColor = bottomTip.color;
        Color cTipColor = companyTip.color;
        Color cIconColor = companyIcon.color;

        bTipColor.a = 0;
        cTipColor.a = 0;
        cIconColor.a = 0;
        bottomTip.color = bTipColor;
        companyTip.color = cTipColor;
        companyIcon.color = cIconColor;

        yield return new WaitForSeconds(0);

        // Rate in alpha per second, so the fade lasts about bottomTipFadeTime seconds, scaled by
        // Time.deltaTime each frame.
        float addA = 1f / bottomTipFadeTime;
        while (bTipColor.a < 1)
        {
            yield return new WaitForEndOfFrame();
            bTipColor.a += addA * Time.deltaTime;
            bottomTip.color = bTipColor;
        }

        addA = 1f / companyTipFadeInTime;
        // The company tip and icon use the same rate and start alpha, so they stay in step, and
        // only the tip's alpha ends the loop.
        while (cTipColor.a < 1)
        {
            yield return new WaitForEndOfFrame();
            cTipColor.a += addA * Time.deltaTime;
            cIconColor.a += addA * Time.deltaTime;
            companyTip.color = cTipColor;
            companyIcon.color = cIconColor;

        }
        yield return new WaitForSeconds(companyTipStayTime);

        addA = 1f / companyTipFadeOutTime;
        while (cTipColor.a > 0)
        {
            yield return new WaitForEndOfFrame();
            cTipColor.a -= addA * Time.deltaTime;
            cIconColor.a -= addA * Time.deltaTime;
            companyTip.color = cTipColor;
            companyIcon.color = cIconColor;

        }

        // Waits one more frame so the final faded colors render before the callback runs.
        yield return new WaitForEndOfFrame();
        if (OnFinish != null)
        {
            OnFinish();
        }
    }

}
