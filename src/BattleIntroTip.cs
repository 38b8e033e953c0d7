/*
 * Shared text tooltip with a static instance set by the last Awake. Show places and sizes the tip
 * after a delay through a coroutine. Any later click more than half a second after Show hides it,
 * so the click that opened it does not also close it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BattleIntroTip : MonoBehaviour {
    public RectTransform tipRoot;
    public Text msgText;
    public float additionWidth = 50;
    public float additionHeight = 20;
    public float minWidth = 100;
    static BattleIntroTip _instance;

    public static BattleIntroTip instance {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    float _showTime = 0;

    void Update()
    {
        if (Input.GetMouseButtonDown(0) 
            && _showTime + 0.5f < Time.time)
        {
            tipRoot.gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// The click guard starts counting now, not when the delayed tip appears, so a delay over 0.5 s
    /// leaves the tip open to the next click.
    /// </summary>
    public void Show(Vector2 worldPos, string msg, float delay)
    {
        _showTime = Time.time;
        StartCoroutine( ShowIEnumerator(worldPos, msg, delay));
    }

    IEnumerator ShowIEnumerator(Vector2 worldPos, string msg, float delay)
    {
        yield return new WaitForSeconds(delay);
        tipRoot.gameObject.SetActive(true);
        tipRoot.transform.position = worldPos;
        msgText.text = msg;
        Vector2 tempV = Vector2.zero;
        tempV.x = tipRoot.sizeDelta.x;
        // Height fits the text plus padding. Width is the smaller of the current width and the
        // text width plus padding, with minWidth as the floor. With a current width of 300 and a
        // preferred width of 120, that gives 170; with a preferred width of 30, it gives 100.
        tempV.y = msgText.preferredHeight + additionHeight;
        // Because the cap is the current sizeDelta width, the tip can shrink but never grows past
        // the width it already has.
        if (msgText.preferredWidth + additionWidth < tempV.x)
        {
            tempV.x = msgText.preferredWidth + additionWidth;
        }
        tempV.x = Mathf.Max(minWidth, tempV.x);
        tipRoot.sizeDelta = tempV;
    }

    public void Hide(float delay)
    {
        // Coroutines can't start on an inactive object, so Hide does nothing when this component's
        // object is inactive.
        if (gameObject.activeSelf)
        {
            StartCoroutine(DoHide(delay));
        }
    }

    IEnumerator DoHide(float delay)
    {
        yield return new WaitForSeconds(delay);
        tipRoot.gameObject.SetActive(false);
    }
}
