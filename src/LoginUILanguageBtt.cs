/*
 * At Start, the button matching the configured language is highlighted and recorded. Clicking
 * another one moves the highlight, sets the config language, reloads localized text, and refreshes
 * the server label and the simple panel label.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LoginUILanguageBtt : MonoBehaviour,IPointerClickHandler {
    public LanguageType language;
    public GameObject lightBorder;

    private static LoginUILanguageBtt _currentBtt;

    private void Start() {
        if(GameInitConfigUtil.config.language == language) {
            Select(true);
            _currentBtt = this;
        }else {
            Select(false);
        }
    }

    public void OnPointerClick(PointerEventData eventData) {
        // Clicking the already selected language does nothing.
        if(_currentBtt != this) {
            if(_currentBtt != null) {
                _currentBtt.Select(false);
            }

            _currentBtt = this;
            Select(true);

            GameInitConfigUtil.config.language = language;
            // Strings reload before the UI update calls so those calls read the new language.
            LanguageUtil.ReloadAll();
            UILabelLanguage.UpdateAll();
            UILanguagePanel.UpdateAll();

            GameLogin.instance.inputPanel.RefreshServerShow();

            GameLogin.instance.simpleUIPanel.Init();
        }

    }

    public void Select(bool value) {
        lightBorder.SetActive(value);
    }
}
