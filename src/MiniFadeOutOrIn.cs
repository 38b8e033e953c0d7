/*
 * Fades the alpha of every SpriteRenderer, GUIText, GUITexture, UI Text and UI Image under this
 * object, either from opaque to transparent or the reverse. Awake caches these components once, so
 * children added later are not faded. StartFade runs from Start when autoPlay is set, or can be
 * called by other code. The chosen coroutine waits delayTime, steps alpha linearly over fadeTime
 * seconds through SetColor, and then optionally destroys this object or the one given to
 * SetDestroyGameObject. Only the fade-out path raises OnFinishFadeOutEvent.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MiniFadeOutOrIn : MonoBehaviour
{
	public float fadeTime = 1;
	public float delayTime = 1;
    public MiniFadeType fadeType = MiniFadeType.FadeOut;
    public bool autoPlay = true;
    public bool destoryAfterComplete = true;
    public Action  OnFinishFadeOutEvent;

    /// <summary>
    /// Set through SetDestroyGameObject; when it is null, completion destroys this component's own
    /// GameObject instead.
    /// </summary>
    private GameObject _destroyObject;
	private Color tempColor ;
	
	private float startTime;
	private SpriteRenderer[] renders;
	private GUIText[] guiTexts;
	private GUITexture[] guiTextures;
    private Text[] texts;
    private Image[] images;

    //cache var
    private SpriteRenderer tempRender;
    private GUIText tempGuiText;
    private GUITexture tempGuiTexture;
    private Text tempText;
    private Image tempImage;

    void Awake(){
		// GetComponentsInChildren also returns components on this object itself, and by default it
		// skips inactive children.
		renders = transform.GetComponentsInChildren<SpriteRenderer>();
		guiTexts = transform.GetComponentsInChildren<GUIText>();
		guiTextures = transform.GetComponentsInChildren<GUITexture>();
        texts = transform.GetComponentsInChildren<Text>();
        images = transform.GetComponentsInChildren<Image>();
	}

	// Use this for initialization
	void Start () {
        if(autoPlay)
    		StartFade ();
	}

	
	public void StartFade(){
        if (fadeType == MiniFadeType.FadeOut)
            StartCoroutine(FadeOut());
        else
            StartCoroutine(FadeIn());
	}

	IEnumerator FadeOut(){

		float a = 1;
		
		SetColor (a);

		//wait for delay
		yield return new WaitForSeconds(delayTime);
		//start real fade in or out
		float addA = a / fadeTime;
		// addA is a per-second rate: with fadeTime 2, alpha falls by 0.5 each second, so this loop
		// runs for about two seconds after the delay.
		while (a > 0.001f) {
			a = a -addA* Time.deltaTime;
			
			SetColor (a);
			yield return new WaitForEndOfFrame();
		}
		
		// The loop can exit slightly below zero, so alpha is pinned to exactly 0 before the event
		// fires.
		SetColor (0);
        if (OnFinishFadeOutEvent != null)
            OnFinishFadeOutEvent();

        if (destoryAfterComplete)
        {
            if (_destroyObject == null)
            {
                Destroy(gameObject);
            }
            else
            {
                Destroy(_destroyObject);
            }
        }
	}


	IEnumerator FadeIn(){
		
		float a = 0;
		SetColor (a);
		//wait for delay
		yield return new WaitForSeconds(delayTime);
		//start real fade in or out
		float addA = 1 / fadeTime;
		while (a< 1)
		{
			a = a + addA*Time.deltaTime;
			
			SetColor (a);
            //wait for next frame
            yield return new WaitForEndOfFrame();
        }

        // Destroy takes effect only after the current frame, so the SetColor(1) below still runs
        // and clamps any overshoot above 1.
        if (destoryAfterComplete)
        {
            if (_destroyObject == null)
            {
                Destroy(gameObject);
            }
            else
            {
                Destroy(_destroyObject);
            }
        }

		SetColor (1);
	}


    void SetColor(float aValue)
	{
        if (renders != null && renders.Length > 0)
        {
            for (int i = 0; i < renders.Length; i++)
            {
                tempRender = renders[i];
                if (tempRender != null)
                {
                    // In fade-out mode this only lowers alpha, so a sprite already more
                    // transparent than aValue keeps its own alpha until the fade reaches it;
                    // fade-in sets every sprite.
                    if (fadeType == MiniFadeType.FadeIn || tempRender.color.a > aValue)
                    {
                        tempColor = tempRender.color;
                        tempColor.a = aValue;
                        tempRender.color = tempColor;
                    }
                }
            }

        }
        // GUIText, GUITexture and Text entries are set in either mode, whatever their current
        // alpha.
        if (guiTexts != null && guiTexts.Length > 0)
        {
            for (int i = 0; i < guiTexts.Length; i++)
            {

                tempGuiText = guiTexts[i];
                tempColor = tempGuiText.color;
                tempColor.a = aValue;
                tempGuiText.color = tempColor;

            }
        }
        if (guiTextures != null && guiTextures.Length > 0)
        {
            for (int i = 0; i < guiTextures.Length; i++)
            {

                tempGuiTexture = guiTextures[i];
                tempColor = tempGuiTexture.color;
                tempColor.a = aValue;
                tempGuiTexture.color = tempColor;


            }

        }

        if(texts != null && texts.Length > 0)
        {
            for(int i = 0; i < texts.Length; i++)
            {
                tempText = texts[i];
                tempColor = tempText.color;
                tempColor.a = aValue;
                tempText.color = tempColor;
            }
        }

        if(images != null && images.Length > 0)
        {
            for(int i = 0; i < images.Length; i++)
            {
                if(fadeType == MiniFadeType.FadeIn || images[i].color.a > aValue)
                {
                    tempImage = images[i];
                    tempColor = images[i].color;
                    tempColor.a = aValue;
                    tempImage.color = tempColor;
                }
            }
        }

	}

    public void SetDestroyGameObject(GameObject obj)
    {
        _destroyObject = obj;
    }
}
