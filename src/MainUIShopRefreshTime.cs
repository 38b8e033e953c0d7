/*
 * Shows the time until the current shop restocks as a HH:MM:SS countdown. It reads the shop
 * panel's remaining seconds about once a second, not every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIShopRefreshTime : MonoBehaviour {

    public Text value;
    public MainUIShopPanel shopPanel;

    private float nextTime;
    void Update()
    {
        // nextTime holds the last update time; the text changes once more than a second has passed
        // since then.
        if (nextTime + 1f < Time.time)
        {
            nextTime = Time.time;
            int leftTime = shopPanel.refreshLeftTime;
            // E.g. 3725 seconds gives 1 hour with 125 left over, so 2 minutes and 5 seconds:
            // 01:02:05. Hours above 99 print with more digits.
            int hour = leftTime / 3600;
            leftTime = leftTime % 3600;
            int min = leftTime / 60;
            int sec = leftTime % 60;
            string tbr = string.Empty;
            if (hour < 10)
            {
                tbr += "0" + hour + ":";
            }
            else
            {
                tbr += hour + ":";
            }
            if (min < 10)
            {
                tbr += "0" + min + ":";
            }
            else
            {
                tbr += min + ":";
            }
            if (sec < 10)
            {
                tbr += "0" + sec;
            }
            else
            {
                tbr += sec;
            }
            value.text = tbr;
        }
    }

}
