/*
 * Mission entry that shows its finish mark when Show gets true and hides it otherwise.
 */
using UnityEngine;

public class U7DayMissionBtt : MonoBehaviour {

    public GameObject finishTip;
    
    public void Show(bool finish)
    {
        if (finish)
        {
            finishTip.SetActive(true);
        }
        else
        {
            finishTip.SetActive(false);
        }
    }
}
