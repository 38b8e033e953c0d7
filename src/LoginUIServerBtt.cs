/*
 * Selectable server entry. Init stores a ServerEntity and shows its alias by language, plus a
 * status label whose text and color are taken at the status index from statusTipKeys and
 * statusLabelColors. OnEnable repeats this setup when the button is enabled again. A click plays a
 * sound, reports the server to LoginUIServerPanel and moves the highlight from the previously
 * selected button, tracked in the static currentBtt.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LoginUIServerBtt : MonoBehaviour, IPointerClickHandler {
    public SoundData sound;
    public Text label;
    public GameObject lightBorder;
    public Text statusLabel;

    /// <summary>
    /// Indexed 0 to 3 in the order Idle, Normal, Crowd, Full, parallel to statusTipKeys, so it
    /// needs at least four entries.
    /// </summary>
    public Color[] statusLabelColors;

    /// <summary>
    /// Localization keys, one per status, in the same order as statusLabelColors.
    /// </summary>
    public string[] statusTipKeys = new string[] { "login.server.status.idle", "login.server.status.normal", "login.server.status.crowd","login.server.status.full" };

    private ServerEntity server;

    private static LoginUIServerBtt _currentBtt;

    /// <summary>
    /// Lets other code set or clear which button counts as selected; setting it changes no
    /// highlight by itself.
    /// </summary>
    public static LoginUIServerBtt currentBtt {
        get {
            return _currentBtt;
        }
        set {
            _currentBtt = value;
        }
    }

    public void Init(ServerEntity server) {
        this.server = server;

        if(GameInitConfigUtil.config.language == LanguageType.English) {
            label.text = server.enAlias;
        }else {
            label.text = server.cnAlias;
        }

        // Each of the four statuses maps to one index. Any other status leaves the label's
        // previous text and color.
        switch(server.status) {
            case ServerStatusType.Idle:
                statusLabel.text = LanguageUtil.GetUIValue(statusTipKeys[0]);
                statusLabel.color = statusLabelColors[0];
                break;

            case ServerStatusType.Normal:
                statusLabel.text = LanguageUtil.GetUIValue(statusTipKeys[1]);
                statusLabel.color = statusLabelColors[1];
                break;

            case ServerStatusType.Crowd:
                statusLabel.text = LanguageUtil.GetUIValue(statusTipKeys[2]);
                statusLabel.color = statusLabelColors[2];
                break;

            case ServerStatusType.Full:
                statusLabel.text = LanguageUtil.GetUIValue(statusTipKeys[3]);
                statusLabel.color = statusLabelColors[3];
                break;
        }
    }

    /// <summary>
    /// Returns early before Init has run. Otherwise it rebuilds the label and status so they use
    /// the current language setting.
    /// </summary>
    private void OnEnable() {
        if(server == null) {
            return;
        }

        if(GameInitConfigUtil.config.language == LanguageType.English) {
            label.text = server.enAlias;
        } else {
            label.text = server.cnAlias;
        }

        switch(server.status) {
            case ServerStatusType.Idle:
                statusLabel.text = LanguageUtil.GetUIValue(statusTipKeys[0]);
                statusLabel.color = statusLabelColors[0];
                break;

            case ServerStatusType.Normal:
                statusLabel.text = LanguageUtil.GetUIValue(statusTipKeys[1]);
                statusLabel.color = statusLabelColors[1];
                break;

            case ServerStatusType.Crowd:
                statusLabel.text = LanguageUtil.GetUIValue(statusTipKeys[2]);
                statusLabel.color = statusLabelColors[2];
                break;

            case ServerStatusType.Full:
                statusLabel.text = LanguageUtil.GetUIValue(statusTipKeys[3]);
                statusLabel.color = statusLabelColors[3];
                break;
        }
    }

    public void OnPointerClick(PointerEventData eventData) {
        GlobalSoundManager.instance.PlaySound(sound);
        Select();
    }

    /// <summary>
    /// Notifies LoginUIServerPanel first, then lights this border.
    /// </summary>
    public void Select() {
        LoginUIServerPanel.instance.OnSelectServer(server);
        SelectShow(true);

        // Only a different previous button is unhighlighted, so reselecting keeps this one lit.
        if(_currentBtt != null && _currentBtt != this) {
            _currentBtt.SelectShow(false);
        }
        _currentBtt = this;
    }

    public void SelectShow(bool value) {
        lightBorder.SetActive(value);
    }
}
