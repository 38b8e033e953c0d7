/*
 * Bottom-bar button for the battle net tab. Clicking it while it is already selected closes the
 * center menu. Otherwise it opens the work panel at index when battle net is enabled; in
 * standalone mode it instead offers to return to the login scene. On Start it asks the server for
 * new defend records and sets the archive's defendTip flag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using Syrivel.Utils;

/// <summary>
/// 战网界面
/// </summary>
public class MainUIBottomBattleNetBtt : MainUIBottomBtt
{
    public string evbetoDisabledTipKey = "battle.net.evbetoDisabled";
    public string standAloneTipKey = "battle.net.standalone";

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (MainUIBottomBtt.currentBtt != null && MainUIBottomBtt.currentBtt == this)
        {
            GlobalSoundManager.instance.PlaySound(closeSound);
            ani.SetBool(selecParam, false);
            MainUICenterMenu.instance.HideWholePanel();
            MainUIBottomBtt.currentBtt = null;
        }
        else
        {
            // The open sound plays before the checks, so it is heard even when opening is then
            // refused.
            GlobalSoundManager.instance.PlaySound(openSound);
            if (!GameManager.evbetoDisabled)
            {
                if (GameManager.standalone)
                {
                    // Returns without selecting, so currentBtt and the animator stay unchanged
                    // while the dialog is open.
                    UIComfirmPanel.ShowMsg(LanguageUtil.GetUIValue(standAloneTipKey), OnGoLogin);
                     return;
                }

                ani.SetBool(selecParam, true);
                MainUICenterMenu.instance.ShowWorkPanel(index);
                if (MainUIBottomBtt.currentBtt != null)
                {
                    // Deselects the previous button before this one becomes currentBtt, so only
                    // one button appears selected.
                    MainUIBottomBtt.currentBtt.CancelSelectShow();
                }
                MainUIBottomBtt.currentBtt = this;
            }
            else
            {
                //没开启战网
                FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(evbetoDisabledTipKey), FrameTipIcon.Sad);
            }
        }
    }

    void OnGoLogin(bool value)
    {
        if (value)
        {
            GameManager.SaveGame();
            Application.LoadLevel("login");
        }
    }

    void Start()
    {
        StartCoroutine(ReadDefendCount());
    }

    private IEnumerator ReadDefendCount()
    {
        yield return new WaitForEndOfFrame();     
        WWWNetwork.instance.Connect(WWWUrlConst.SERVER_URL + "game/newevbeto/newDefend",new WWWForm(),OnFinishReadDefendCount);
    }

    private void OnFinishReadDefendCount(WWWWraper wp)
    {
        if (wp.error != null)
        {
            Debug.Log("读取防守数出错:"+wp.error);
        }
        else if (wp.status == true)
        {
            int count = wp.GetInt("count");
            // Any positive count sets the tip and zero or less clears it; a failed status leaves
            // the flag untouched.
            if (count > 0)
            {
                GameManager.archive.defendTip = true;
            }
            else
            {
                GameManager.archive.defendTip = false;
            }
        }
    }
}
