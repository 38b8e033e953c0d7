/*
 * Opens the configured download address with Application.OpenURL when Down is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class DownNewVersionBtt : MonoBehaviour {
    public string downUrl = "http://downloads.example:81";
    public void Down()
    {
        Application.OpenURL(downUrl);
    }
}
