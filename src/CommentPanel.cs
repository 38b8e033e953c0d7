/*
 * Shows a review prompt on the iPhone player once play time passes a threshold, and records
 * whether the player went to review or postponed it. Start decides whether to show the prompt.
 * GoComment sets a permanent flag and opens the URL configured for the current language. Hide
 * pushes the next allowed time forward by interval.
 */
using UnityEngine;

/// <summary>
/// 评论面板
/// </summary>
public class CommentPanel : MonoBehaviour {

    public GameObject commentRoot;
    public int beginShowTime = 5000;
    public int interval = 3000;
    public float showDelay = 1.5f;

	// Use this for initialization
	void Start () {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (!GameManager.archive.otherData.hasCommented)
            {
                GameManager.UpdateRuntime();
                if (GameManager.archive.runTime > beginShowTime && GameManager.archive.otherData.nextCommentTime < GameManager.archive.runTime)
                {
                    // Invoked by method name, so renaming Show breaks this call. Example: runTime
                    // 6000, beginShowTime 5000 and nextCommentTime 0 show the panel after 1.5 s.
                    Invoke("Show",showDelay);
                }
            }
        }
	}

    /// <summary>
    /// 去评论
    /// </summary>
    public void GoComment()
    {
        //去评论
        GameManager.archive.otherData.hasCommented = true;
        if (GameInitConfigUtil.config.language == LanguageType.中文简体)
        {
            Application.OpenURL(GameInitConfigUtil.config.appleCNUrl);
        }
        else
        {
            Application.OpenURL(GameInitConfigUtil.config.appleENUrl);
        }
        commentRoot.SetActive(false);
    }

    private void Show()
    {
        commentRoot.SetActive(true);
    }

    public void Hide()
    {
        GameManager.archive.otherData.nextCommentTime = GameManager.archive.runTime + interval;
        commentRoot.SetActive(false);
    }
}
