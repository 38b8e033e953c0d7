/*
 * A settings panel whose toggles mirror the music mute, the sound mute and two archive flags.
 * Start copies the current values into the toggles, and each Toggle method writes one toggle's
 * state back.
 */
using UnityEngine;
using UnityEngine.UI;

public class FSetPanel : MonoBehaviour {

    public Toggle musiceToggle;
    public Toggle soundToggle;
    public Toggle statsToggle;
    public Toggle autoRestartToggle;

    void Start()
    {
        // These toggles read as "on" for playing audio, so the mute flags are inverted. The stats
        // toggle inverts noNumbers in the same way.
        musiceToggle.isOn = !BGMusic.globalMute;
        soundToggle.isOn = !GlobalSoundManager.globalMute;
        if (statsToggle != null)
        {
            if (GameManager.archive != null)
            {
                statsToggle.isOn = !GameManager.archive.otherData.noNumbers;
            }
            else
            {
                // Without an archive the toggles show defaults: stats on and auto restart off.
                statsToggle.isOn = true;
            }
        }
        if (autoRestartToggle != null)
        {
            if (GameManager.archive != null)
            {
                autoRestartToggle.isOn = GameManager.archive.otherData.autoRestar;
            }
            else
            {
                autoRestartToggle.isOn = false;
            }
        }
    }

    public void ToggleBgMusic()
    {
        BGMusic.instance.SetMute(!musiceToggle.isOn);
    }

    public void ToggleSound()
    {
        GlobalSoundManager.instance.SetMute(!soundToggle.isOn);
    }

    public void ToggleStats()
    {
        if(GameManager.archive != null && statsToggle != null)
        {
            GameManager.archive.otherData.noNumbers = !statsToggle.isOn;
        }
    }

    public void ToggleAutoRestar()
    {
        if (GameManager.archive != null && autoRestartToggle != null)
        {
            GameManager.archive.otherData.autoRestar = autoRestartToggle.isOn;
        }
    }
}
