/*
 * Top resource bar. Each frame it rewrites the gold, diamond, power bean and physical power text
 * from the archive, and it slides in or out through the animator bool named by aniParam.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUITopPanel : MonoBehaviour
{
    public string aniParam="on";

    public Animator ani;

    public Text goldValue;

    public Text diamondValue;

    public Text powerBeanValue;

    public Text phyPowerValue;

    private static MainUITopPanel _instance;

    public static MainUITopPanel instance{
        get{
            return _instance;
        }
    }
    
    void Awake()
    {
        _instance = this;
    }

    void Update(){
        goldValue.text = Format(GameManager.archive.gold);
        diamondValue.text = Format(GameManager.archive.diamond);
        powerBeanValue.text = Format(GameManager.archive.otherData.powerBean);
        // Shows current over maximum, for example "30/60".
        phyPowerValue.text = GameManager.archive.phyPower + "/" + GameInitConfigUtil.config.maxPhyPower;
    }

    public void Show(bool value){
        ani.SetBool(aniParam,value);
    }

    string Format(long value){
        // Values under 1000 print plainly, so 999 gives "999" and negative numbers never get
        // grouping. Larger values use grouped digits, so 12345 becomes "12,345" in a culture with
        // comma separators.
        if(value<1000){
            return value+"";
        }
        else{
            return value.ToString("0,0");
        }
    }
}
