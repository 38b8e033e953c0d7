/*
 * A currency bar that slides in and out through one Animator bool. Each frame it refreshes the
 * gold, diamond and power-bean text from the save archive, and leaves the old text while no
 * archive is loaded.
 */
using UnityEngine;
using UnityEngine.UI;

public class FResourcePanel : MonoBehaviour
{
    Animator ani;
    public string aniParam = "on";

    public Text gold;
    public Text diamond;
    public Text powerBean;

    void Awake()
    {
        ani = GetComponent<Animator>();
    }

    public void Show()
    {
        ani.SetBool(aniParam, true);
    }

    public void Hide()
    {
        ani.SetBool(aniParam, false);
    }

    void Update()
    {
        if (GameManager.archive != null)
        {
            gold.text = GameManager.archive.gold + "";
            diamond.text = GameManager.archive.diamond + "";
            powerBean.text = GameManager.archive.otherData.powerBean + "";
        }
    }
}
