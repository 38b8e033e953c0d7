/*
 * Shows the bar with a value that is already a percentage; 42.5 is shown as "42.50%".
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginLoadGamePercentBar : MonoBehaviour
{
    public Text valueText;

    public void SetProgressPercent(float value)
    {
        gameObject.SetActive(true);
        valueText.text = value.ToString("0.00") + "%";
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
