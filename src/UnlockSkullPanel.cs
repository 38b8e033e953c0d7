/*
 * Last step of the unlock chain: visible for showTime, then after hideTime more it opens
 * VictoryPanel, 1.5 seconds in all with the defaults.
 */
using UnityEngine;

public class UnlockSkullPanel : MonoBehaviour {

    /* 显示时的音效 */
    public SoundData showSound;
    /* 隐藏时的音效 */
    public SoundData hideSound;

    private Animator ani;
    public string aniParam = "show";

    public float showTime = 1;
    public float hideTime = 0.5f;

    void Awake() {
        ani = GetComponent<Animator>();

        gameObject.SetActive(false);
    }

    public void Show() {
        gameObject.SetActive(true);

        ani.SetBool(aniParam, true);
        Invoke("Hide", showTime);

        GlobalSoundManager.instance.PlaySound(showSound);
    }

    private void Hide() {
        ani.SetBool(aniParam, false);
        Invoke("AfterHide", hideTime);

        GlobalSoundManager.instance.PlaySound(hideSound);
    }

    private void AfterHide() {
        VictoryPanel.instance.Show();
    }
}
