/*
 * Animated win or fail panel. Show plays its sound at once and opens the panel after
 * showPanelDelayTime, closing the settings panel first. Hide clears the animator bool and
 * deactivates after hideTime, so the closing animation can play.
 */
using UnityEngine;

public class BattleIntroResultPanel : MonoBehaviour
{
    public SoundData showSound;
    public SoundData hideSound;
    public float showPanelDelayTime = 0;
    Animator ani;
    public string aniParam = "fail";
    public float hideTime = 0.3f;

    void Awake()
    {
        ani = GetComponent<Animator>();
        // Starts hidden; the Animator is cached first because it can't be fetched later while the
        // object is inactive.
        gameObject.SetActive(false);
    }

    public void Show()
    {
        GlobalSoundManager.instance.PlaySound(showSound);
        Invoke("DoShow", showPanelDelayTime);
    }

    void DoShow()
    {
        BattleIntroUIRoot.instance.HideSetPanel();
        gameObject.SetActive(true);
        ani.SetBool(aniParam, true);
    }

    public void Hide()
    {
        // Does nothing when already hidden, so no hide sound or extra deactivation is scheduled.
        if (gameObject.activeInHierarchy)
        {
            ani.SetBool(aniParam, false);
            Invoke("AfterHide", hideTime);
            GlobalSoundManager.instance.PlaySound(hideSound);
        }
    }

    void AfterHide()
    {
        gameObject.SetActive(false);
    }
}
