/*
 * Plays one floating text tip. Begin starts the optional rise and scale animations and schedules
 * Release after time seconds, which hands the tip back to the TextTipUtil that created it.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 起飞文字的UI
/// </summary>
public class TextTip : MonoBehaviour {
    public Text text;
    public MiniUp miniUp;
    public MiniTextScale textScale;
    public TextTipUtil textTipUtil;
    public float time;
    public bool enable;
    void Update()
    {
        if (enable)
        {
            // The flag is cleared first, so setting enable triggers Begin only once.
            enable = false;
            Begin();
        }
    }
  
    public void SetFontSize(int fSize)
    {
        text.fontSize = fSize;
        if(textScale != null){
            textScale.SetFontSize(fSize);
        }
    }
    public void Begin()
    {      
        if (miniUp != null)
        {
            miniUp.BeginUp();
        }     
        if(textScale){
            textScale.Begin();
        }
        Invoke("Release", time);
    }

    void Release()
    {
        textTipUtil.Release(this);
    }
}
