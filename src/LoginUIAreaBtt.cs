/*
 * Selectable area entry. Init stores an area and shows its English or Chinese alias, and OnEnable
 * refreshes that label when the button is enabled again. A click plays a sound and selects the
 * area. A static field tracks the selection, so only the last selected button stays highlighted.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LoginUIAreaBtt : MonoBehaviour, IPointerClickHandler {
    public SoundData sound;
    public Text label;
    public GameObject lightBorder;

    private AreaEntity area;

    /// <summary>
    /// Static, so it is shared by every area button.
    /// </summary>
    private static LoginUIAreaBtt _currentBtt;

    public AreaEntity areaEntity {
        get {
            return area;
        }
    }

    public void Init(AreaEntity area) {
        this.area = area;

        if(GameInitConfigUtil.config.language == LanguageType.English) {
            label.text = area.enAlias;
        } else {
            label.text = area.cnAlias;
        }
    }

    private void OnEnable() {
        if(area != null) {
            if(GameInitConfigUtil.config.language == LanguageType.English) {
                label.text = area.enAlias;
            } else {
                label.text = area.cnAlias;
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData) {
        GlobalSoundManager.instance.PlaySound(sound);
        Select();
    }

    /// <summary>
    /// Can be called from code as well as by a click. It notifies LoginUIServerPanel before
    /// updating highlights.
    /// </summary>
    public void Select() {
        LoginUIServerPanel.instance.OnSelectArea(area);
        SelectShow(true);

        // The previous button is unhighlighted only when it is a different one, so reselecting the
        // same area keeps its border on.
        if(_currentBtt != null && _currentBtt != this) {
            _currentBtt.SelectShow(false);
        }
        _currentBtt = this;
    }

    public void SelectShow(bool value) {
        lightBorder.SetActive(value);
    }

}
