/*
 * Shows a panel when a login from elsewhere has been flagged, and sends the player back to the
 * "login" scene on log-off.
 */
using UnityEngine;

public class LoginOffFrameManager : MonoBehaviour 
{
    private static LoginOffFrameManager _instance;
    public static LoginOffFrameManager instance
    {
        get { return _instance; }
    }
    
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    /// <summary>
    /// Static, so the flag outlives scene loads. Show only sets it, and the panel appears on a
    /// later Check call.
    /// </summary>
    public static bool loginOnOther;

    public GameObject rootPanel;

    public void Show()
    {
        loginOnOther = true;
    }

    public void Check()
    {
        if (loginOnOther)
        {
            rootPanel.SetActive(true);
        }
    }

    public void LogOff()
    {
        loginOnOther = false;
        Application.LoadLevel("login");
        rootPanel.SetActive(false);
    }
}
