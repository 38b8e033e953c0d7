/*
 * Draws a hero's experience bar width and its current and needed experience label.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIHeroPanelExpBar : MonoBehaviour 
{
    public RectTransform bar;
    public Text value;
    public float maxWidth = 124f;
    public string maxLevelTipKey;
    public string curExpParam = "${curExp}";
    public string needExpParam = "${needExp}";
    public string valueStr = "${curExp}<color=#00ff00> / </color>${needExp}";

    public void SetHero(HeroEntity hero)
    {
        // needExp is the experience for the next level. The bar width is maxWidth scaled by exp /
        // needExp, e.g. 50 of 200 with maxWidth 124 gives 31, and it stays 0 when needExp is 1 or
        // less or exp already reaches needExp.
        int needExp = CharactorUtil.UpLevelNeedExp(hero.level + 1);
        float tempWidth = 0f;

        if (needExp > 1&&hero.exp<needExp)
        {
            tempWidth = maxWidth * hero.exp / needExp;
        }
        Vector2 tempSize = bar.sizeDelta;
        tempSize.x = tempWidth;
        bar.sizeDelta = tempSize;

        // At max level the label shows the configured tip text instead; otherwise the two
        // placeholders in valueStr are replaced by the numbers, e.g. "50<color=#00ff00> /
        // </color>200".
        if (hero.level >= PropertyConst.CHARACTOR_MAX_LEVEL)
        {
            value.text = LanguageUtil.GetUIValue(maxLevelTipKey);
        }
        else
        {
            string tempStr = valueStr.Replace(curExpParam, hero.exp + string.Empty);
            tempStr = tempStr.Replace(needExpParam, needExp + string.Empty);
            value.text = tempStr;
        }
    }
}
