/*
 * Fills one notice record with a publish time and the content for the current language, then
 * resizes the record to fit the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUINoticeRecord : MonoBehaviour
{
    public RectTransform noticeRt;

    public Text timeLabel;
    public Text content;
    public int addHeight;
    public string timeLabelKeyTip = "notice.publish.timeLabel";
	
    public void SetNotice(NoticeEntity notice){
        if(timeLabel != null)
        {
            // The time label is optional; records without one skip the time line.
            timeLabel.text = LanguageUtil.GetUIValue(timeLabelKeyTip) + GlobalUtil.FormateDateTime(notice.createTime);
        }
        if (GameInitConfigUtil.config.language == LanguageType.中文简体)
        {
            content.text = notice.contentCN;

        }
        else
        {

            content.text = notice.contentEN;

        }
        
        Vector2 magin = noticeRt.sizeDelta;
        // Height is the text's preferred height plus addHeight: 48 of text with addHeight 20 gives
        // 68, which height then returns for the list's stacking.
        magin.y = content.preferredHeight+addHeight;
        noticeRt.sizeDelta = magin;
    }

    public float height
    {
        get { return noticeRt.sizeDelta.y; }
    }
}
