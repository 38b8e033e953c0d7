using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows current and maximum physical power each frame, once an archive has loaded.
/// </summary>
public class PhyPowerTip : MonoBehaviour {
    public Text value;
	
	// Update is called once per frame
	void Update () {
	    if(GameManager.archive!=null)
        {
            value.text = GameManager.archive.GetPhyPower()+"/"+GameInitConfigUtil.config.maxPhyPower;
        }
	}
}
