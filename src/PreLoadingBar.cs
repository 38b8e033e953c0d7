/*
 * Loads the "login" scene asynchronously and shows its progress as a percentage label and a
 * growing bar. The label prefix is Chinese when the configured language is 0 and English
 * otherwise.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PreLoadingBar : MonoBehaviour 
{
    public string loadLabelTipCN = "正在初始化...";
    public string loadLabelTipEN = "Loading...";

    public Text loadTipText;
    public RectTransform loadBar;

    public float totalWidth=300;
    
	void Start () 
    {
        if(GameInitConfigUtil.config.language == 0)
        {
            tipPre = loadLabelTipCN;
        }
        else
        {
            tipPre = loadLabelTipEN;
        }

        StartCoroutine("LoadLogin");
	}

    private string tipPre;
    IEnumerator LoadLogin()
    {
        yield return new WaitForEndOfFrame();
        // progress runs from 0 to 1. At 0.45 the label reads prefix + "45%" and the bar is 0.45 ×
        // 300 = 135 units wide. The loop ends when isDone becomes true.
        var aso = Application.LoadLevelAsync("login");
        while(!aso.isDone)
        {
            int percent = (int)(aso.progress * 100);
            loadTipText.text = tipPre+percent + "%";

            Vector2 size = loadBar.sizeDelta;
            size.x = aso.progress * totalWidth;
            loadBar.sizeDelta = size;
                                      
            yield return new WaitForEndOfFrame();
        }
    }
	
}
