/*
 * Shows the new-dungeon icon for one linked world panel or, if none is linked, for all registered
 * panels, checked once at Start.
 */
using UnityEngine;
using UnityEngine.UI;
public class MainUINewFBTip : MonoBehaviour {
    public GameObject icon;
    public MainUIMapFBWorldPanel fbWorldPanel;
    void Start () {
        if (fbWorldPanel != null)
        {
            if (fbWorldPanel.newFB)
            {
                icon.SetActive(true);
            }
            else
            {
                icon.SetActive(false);
            }
        }
        else if (MainUIMapFBWorldPanel.HasNewFB())
        {
            icon.SetActive(true);
        }
        else
        {
            icon.SetActive(false);
        }
	}
}
