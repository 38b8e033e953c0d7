/*
 * Shows floating text on a canvas at a world or screen position. The Show overloads fill in the
 * default color and font size from GameInitConfigUtil.config, turn scaling on and convert the
 * world point to screen space with the main camera. ShowByScreenPoint then takes a tip from the
 * pool, styles it and calls Begin. Tips come back through Release when their timer ends; at most
 * poolCount idle tips are kept and the rest are destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

//显示世界坐标的提示信息
public class TextTipUtil : MonoBehaviour {
    public TextTip textTipPre;
    public Canvas canvas;
    List<TextTip> _pools = new List<TextTip>();
    public int poolCount = 20;
    static TextTipUtil _instance;
    public static TextTipUtil instance
    {
        get
        {
            return _instance;
        }
    }


    void Awake()
    {
        _instance = this;
    }

    //显示文字提示
    public void Show(string msg)
    {
        // This overload converts the world origin, not a screen corner.
        Show(Vector3.zero, msg);
    }

    public void Show(Vector3 worlPosition, string msg)
    {
        Show(worlPosition, msg, GameInitConfigUtil.config.normalTipColor);
    }

    public void Show(Vector3 worlPosition, string msg, Color color)
    {
        Show(worlPosition, msg, color, GameInitConfigUtil.config.normalTipFontSize);
    }

    public void Show(Vector3 worlPosition, string msg, Color color, int fontSize)
    {
        Show(worlPosition, msg, color, fontSize, true);
    }

    public void Show(Vector3 worlPosition, string msg, Color color, int fontSize, bool scale)
    {
        Vector3 pos = Camera.main.WorldToScreenPoint(worlPosition);
        ShowByScreenPoint(pos, msg, color, fontSize, scale);
    }

    public void ShowByScreenPoint(Vector3 screenPosition, string msg, Color color, int fontSize, bool scale)
    {
        TextTip temp = GetTipFromPool();
        if (temp.textScale != null)
        {
            temp.textScale.enabled = scale;    
        }
      
        temp.transform.position = screenPosition;
        // SetParent keeps the world position by default, so the screen point assigned above is
        // preserved.
        temp.transform.SetParent(canvas.transform);
        temp.text.text = msg;
        temp.SetFontSize(fontSize);
        temp.text.color = color;
        temp.Begin();
    }

    TextTip GetTipFromPool()
    {
        TextTip temp = null;
        if (_pools.Count > 0)
        {
            temp = _pools[0];
            _pools.Remove(temp);
        }
        else
        {
            temp = Instantiate(textTipPre);
            // A new tip gets a back reference so that its Release call reaches this pool.
            temp.textTipUtil = this;
        }
        temp.gameObject.SetActive(true);
        return temp;
    }

    public void Release(TextTip tip)
    {
        // With poolCount 20, a tip returned while 20 already sit idle is destroyed instead of
        // kept.
        if (_pools.Count < poolCount)
        {
            _pools.Add(tip);
            tip.gameObject.SetActive(false);
        }
        else
        {
            Destroy(tip.gameObject);
        }
    }

}
