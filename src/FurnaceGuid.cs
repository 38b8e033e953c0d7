/*
 * Runs a one-time furnace tutorial that moves an arrow along dzArrow, hcArrow and fjArrow as the
 * player opens furnace tabs 1, 2 and 0 in turn. Each Show*Panel method opens its tab and passes
 * the arrow on. Only ShowFjPanel sets the saved furnaceGuid flag, so leaving earlier restarts the
 * guide next time. The guide is switched off outright on the iPhone player.
 */
using UnityEngine;

public class FurnaceGuid : MonoBehaviour {

    public MainUIFurnacePanel fPanel;
    public GameObject dzArrow;
    public GameObject hcArrow;
    public GameObject fjArrow;
    public GameObject root;

    
    void Awake()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            this.gameObject.SetActive(false);
        } 
    }

    void Start()
    {
        if (GameManager.archive.otherData.guid.furnaceGuid)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            root.SetActive(true);
            dzArrow.SetActive(true);
        }
    }

    //显示打造
    public void ShowDzPanel()
    {
        fPanel.ShowPanel(1);
        dzArrow.SetActive(false);
        hcArrow.SetActive(true);
    }
    //显示合成
    public void ShowHcPanel()
    {
        fPanel.ShowPanel(2);
        fjArrow.SetActive(true);
        hcArrow.SetActive(false);
    }
    //显示分解
    public void ShowFjPanel()
    {
        GameManager.archive.otherData.guid.furnaceGuid = true;
        fPanel.ShowPanel(0);
        fjArrow.SetActive(false);
        this.gameObject.SetActive(false);
    }

}
