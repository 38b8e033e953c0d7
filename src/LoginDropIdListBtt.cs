/*
 * Button that toggles the saved-ID dropdown and flips its arrow icon. Clicks are ignored while it
 * is inactive.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LoginDropIdListBtt : MonoBehaviour,IPointerClickHandler {
    public GameObject idList;
    public Image bttIcon;
    public GameObject lightBorder;

    private bool _active = true;

    public bool active {
        get {
            return _active;
        }
        // Turning the button off also hides its highlight and closes an open list, so the list
        // cannot stay visible while the button is unusable.
        set {
            _active = value;

            lightBorder.SetActive(_active);

            if(!_active) {
                ShowIdList(false);
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData) {
        if(_active) {
            ToggleIdList();
        }
    }

    public void ShowIdList(bool value) {
        idList.SetActive(value);
        Vector3 eularAngles = Vector3.zero;

        // Reads activeSelf after SetActive so the icon matches the list's real state: rotated 180
        // degrees on z when open, zero rotation when closed.
        if(idList.activeSelf) {
            eularAngles.z = 180;
        }

        bttIcon.transform.eulerAngles = eularAngles;
    }

    private void ToggleIdList() {
        ShowIdList(!idList.activeSelf);
    }
}
