/*
 * Shows the mismatch tip only when both trimmed passwords are non-empty and differ; it never hides
 * the tip.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmPasswordCheck : MonoBehaviour
{
    public InputField pass1;
    public InputField pass2;
    public Text validInfo;
    public string tip;

    public void Valid()
    {
        string p1 = pass1.text.Trim();
        string p2 = pass2.text.Trim();

        if (p1 != string.Empty && p2 != string.Empty && p1 != p2)
        {
            validInfo.text = tip;
            validInfo.gameObject.SetActive(true);
        }
    }
}
