/*
 * Shows one of three attribute icons for a character type, hiding all three first so that only one
 * is visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIChaMainProperty : MonoBehaviour
{
    public Image strengthIcon;

    public Image agilityIcon;

    public Image iqIcon;
    
    public void Show(CharactorType chaType){
        strengthIcon.gameObject.SetActive(false);
        agilityIcon.gameObject.SetActive(false);
        iqIcon.gameObject.SetActive(false);

        if(chaType == CharactorType.Strength){
            strengthIcon.gameObject.SetActive(true);
        }
        else if(chaType == CharactorType.Agility){
            agilityIcon.gameObject.SetActive(true);
        }
        else{
            iqIcon.gameObject.SetActive(true);
        }
    }
}
