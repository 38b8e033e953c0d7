/*
 * Drives the login screen as a set of mutually exclusive views. Every Show or Set method first
 * calls Hide, which deactivates the root and every bar and panel, then reactivates the root and
 * one child and gives it its value or message. Callers switch views simply by calling the method
 * for the wanted state, in any order. The AudioSource fetched in Awake plays a sound only when the
 * login panel appears.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginUI : MonoBehaviour {
    public UpdateBar updateBar;
    public LoginLoadGameBar loadGameBar;
    public LoginLoadGamePercentBar loadGamePercentBar;
    public LoginLoadMainSceneBar loadMainSceneBar;
    public RegisterTipPanel registerTipPanel;
    public GameObject loginPanel;
    public GameObject registerPanel;
    public GameObject archivePanel;
    public GameObject errorPanel;
    public AudioClip showLoginSound;
    AudioSource _audio;

    void Awake()
    {
        _audio = GetComponent<AudioSource>();
    }

    //隐藏所有
    public void Hide()
    {
        // The children are switched off as well as the root, so the next view starts with only its
        // own child active.
        gameObject.SetActive(false);
        updateBar.gameObject.SetActive(false);
        loadGameBar.gameObject.SetActive(false);
        loadMainSceneBar.gameObject.SetActive(false);
        registerTipPanel.gameObject.SetActive(false);
        loadGamePercentBar.gameObject.SetActive(false);
        loginPanel.SetActive(false);
        registerPanel.SetActive(false);
        archivePanel.SetActive(false);
        errorPanel.SetActive(false);
    }

    public void SetLoadGamePercent(float percentValue)
    {
        Hide();
        gameObject.SetActive(true);
        loadGamePercentBar.gameObject.SetActive(true);
        loadGamePercentBar.SetProgressPercent(percentValue);
    }

    //下载更新
    public void SetUpdate(int nowValue, int total, float progressValue)
    {
        Hide();
        gameObject.SetActive(true);
        updateBar.gameObject.SetActive(true);
        // nowValue and total become the "(now/total)" label, and progressValue is a fraction from
        // 0 to 1.
        updateBar.SetTipValue(nowValue, total);
        updateBar.SetProgressValue(progressValue);
    }

    //显示正在读取游戏信息
    public void ShowLoadingGameInfo()
    {
        Hide();
        gameObject.SetActive(true);
        // ShowValidUser uses this same bar; only the message differs.
        loadGameBar.gameObject.SetActive(true);
        loadGameBar.ShowLoadingGame();
    }

    //显示正在验证账号
    public void ShowValidUser()
    {
        Hide();
        gameObject.SetActive(true);
        loadGameBar.gameObject.SetActive(true);
        loadGameBar.ShowValidUserTip();
    }

    //显示登录框
    public void ShowLoginPanel()
    {
        Hide();
        gameObject.SetActive(true);
        loginPanel.SetActive(true);
        // Either the AudioSource or the clip may be missing, and the panel then appears silently.
        if (_audio != null && showLoginSound != null)
        {
            _audio.PlayOneShot(showLoginSound);
        }
    }

    //显示注册框
    public void ShowRegisterPanel()
    {
        Hide();
        gameObject.SetActive(true);
        registerPanel.SetActive(true);
    }

    //显示存档选择
    public void ShowArchivePanel()
    {
        Hide();
        gameObject.SetActive(true);
        archivePanel.SetActive(true);
    }

    //显示错误提示
    public void ShowErrorPanel()
    {
        Hide();
        gameObject.SetActive(true);
        errorPanel.SetActive(true);
    }


    public void SetLoadMainSceneValue(float value)
    {
        Hide();
        gameObject.SetActive(true);
        loadMainSceneBar.gameObject.SetActive(true);
        loadMainSceneBar.SetProgressValue(value);
    }

}
