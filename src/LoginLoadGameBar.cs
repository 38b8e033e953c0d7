/*
 * Shows the bar with either the user-validation message or the game-loading message, and hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginLoadGameBar : MonoBehaviour
{
    public Text msgText;
    public string validUserTip;
    public string loadingGameTip;

    public void ShowValidUserTip()
    {
        gameObject.SetActive(true);
        msgText.text = validUserTip;
    }

    public void ShowLoadingGame()
    {
        gameObject.SetActive(true);
        msgText.text = loadingGameTip;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
