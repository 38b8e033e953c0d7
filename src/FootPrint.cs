/*
 * A single footprint that shows either its left or its right sprite, turns toward the walking
 * direction if asked to, stays fully visible for delayTime, then fades out over fadeTime seconds.
 * When the fade ends it calls OnFinishFadeOutEvent, so a pool can take it back, or destroys itself
 * if no handler is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FootPrint : MonoBehaviour {
    public SpriteRenderer left;

    public SpriteRenderer right;

    public float delayTime = 2;

    public float fadeTime = 1;

    public bool turn;

    public bool printTurn;

    public System.Action<FootPrint> OnFinishFadeOutEvent;

    private SpriteRenderer[] _renders;

    private SpriteRenderer _tempRender;

    private Color _tempColor;

    void Awake()
    {
        // The true argument also collects renderers on inactive children, so both foot sprites
        // fade even while one is disabled.
        _renders = GetComponentsInChildren<SpriteRenderer>(true);
    }

    public void Show(bool leftFoot,Vector2 direction)
    {
        gameObject.SetActive(true);
        if (leftFoot)
        {
            left.enabled = true;
            right.enabled = false;
        }
        else
        {
            left.enabled = false;
            right.enabled = true;
        }
        if(turn){
            // Rotates the root from the +x axis onto the direction of movement.
            Quaternion quater = Quaternion.FromToRotation(Vector2.right,direction);
            transform.localRotation = quater;
            // Without printTurn, the foot sprites keep an identity world rotation while the root
            // turns.
            if(!printTurn){
                left.transform.rotation = Quaternion.identity;
                right.transform.rotation = Quaternion.identity;
            }
        }
        // Restarting the fade lets a reused print begin again at full opacity.
        StopCoroutine("FadeOut");
        StartCoroutine("FadeOut");
    }

    IEnumerator FadeOut()
    {
        float val = 1;
        SetColor(val);
        yield return new WaitForSeconds(delayTime);
        // The alpha drops at 1 / fadeTime per second: with fadeTime = 2 it loses 0.5 each second
        // and reaches zero in about 2 seconds.
        var addVal = val / fadeTime;
        while (val > 0.001f)
        {
            val -= addVal*Time.deltaTime;
            SetColor(val);
            yield return new WaitForEndOfFrame();
        }
        // Forces exact zero, because the loop stops anywhere at or below 0.001.
        SetColor(0);
        if(OnFinishFadeOutEvent != null){
            OnFinishFadeOutEvent(this);
        }
        else {
            Destroy(gameObject);
        }
    }
    void SetColor(float aValue)
    {
        if (_renders != null && _renders.Length>0)
        {
            for (int i = 0; i < _renders.Length; i++)
            {
                _tempRender = _renders[i];
                if (_tempRender != null) {
                    _tempColor = _tempRender.color;
                    _tempColor.a = aValue;
                    _tempRender.color = _tempColor;
                }
            }
        }
    }
}
