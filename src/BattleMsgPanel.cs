/*
 * Message panel that plays a sound on show and on hide. SaveVedio copies the text into the
 * recorded video data only in record mode, then hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleMsgPanel : MonoBehaviour {

    public SoundData showSound;
    public SoundData hideSound;
    public Text msg;

    public void Show()
    {
        GlobalSoundManager.instance.PlaySound(showSound);
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        GlobalSoundManager.instance.PlaySound(hideSound);
        gameObject.SetActive(false);
    }

    public void SaveVedio()
    {
        if (BattleNetGameManager.instance.vedioMode == GameVedioMode.record)
        {
            GameVedioManager.vedioData.msg = msg.text;
        }
        Hide();
    }
}
