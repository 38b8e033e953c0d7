/*
 * Shows an animated health bar for the first live character registered with AddCha. Each frame
 * Update picks that target, shows its name, scales the bar by its health ratio and tints it by
 * camp. When the target changes or stops qualifying, it plays the hide animation and calls Hide
 * half a second later. Hide restores the resource panel and deactivates the bar. While the bar
 * shows, the resource panel is hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIHPBar : MonoBehaviour
{
    public static UIHPBar instance;
    public Animator barRootAni;
    public Image bar;
    public Text chaName;

    public string aniParam = "show";
    public bool enable = true;
    /// <summary>
    /// Width of the bar at Awake, taken as full health.
    /// </summary>
    private Vector2 _rawSize;
    private Vector2 _tempSize;
    private RectTransform _barRt;

    private List<BaseCharactor> chaList = new List<BaseCharactor>();
    private BaseCharactor charactor;
    private BaseCharactor tempCha;

    void Awake()
    {
        _barRt = bar.GetComponent<RectTransform>();
        _rawSize = _barRt.sizeDelta;
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        tempCha = GetCha();
        if (charactor != null)
        {
            // On a target change the bar starts hiding and Update returns, so the new target is
            // only shown from the next frame.
            if (tempCha != charactor)
            {
                barRootAni.SetBool(aniParam, false);
                // Cancels any pending Hide, so only one delayed Hide is ever queued.
                CancelInvoke();
                Invoke("Hide", 0.5f);
                charactor = tempCha;
                return;
            }
        }
        else
        {
            charactor = tempCha;
        }
 
        // A paused game, a disabled bar or an invalid target falls through to the hide branch.
        if (enable && CharactorUtil.IsValid(charactor) && !GameManager.instance.paused)
        {
            barRootAni.gameObject.SetActive(true);
            if (!barRootAni.GetBool(aniParam))
            {
                // The show animation runs only when its flag is off, so the resource panel is
                // hidden once per show, not every frame.
                if (FUIRoot.instance != null)
                {
                    FUIRoot.instance.resourcePanel.Hide();

                }
                barRootAni.SetBool(aniParam, true);
            }

            chaName.text = charactor.GetAlias();
            if (charactor.property != null && charactor.property.maxHealth > 0)
            {
                _tempSize = _barRt.sizeDelta;
                // Example: at half health the bar is half its original width.
                _tempSize.x = (charactor.property.currentHealth / charactor.property.maxHealth) * _rawSize.x;
                _barRt.sizeDelta = _tempSize;

            }

            if (charactor.camp == CampType.Alliance)
            {
                if (bar.color != GameInitConfigUtil.config.allianceHPBarColor)
                {
                    bar.color = GameInitConfigUtil.config.allianceHPBarColor;
                }
            }
            else if (charactor.camp == CampType.Tribe)
            {
                if (bar.color != GameInitConfigUtil.config.tribeHPBarColor)
                {
                    bar.color = GameInitConfigUtil.config.tribeHPBarColor;
                }
            }
            else
            {
                if (bar.color != GameInitConfigUtil.config.neutralHPBarColor)
                {
                    bar.color = GameInitConfigUtil.config.neutralHPBarColor;
                }
            }

        }
        else
        {
            // The hide starts only if the bar is active and still flagged as showing, so it is not
            // scheduled again every frame.
            if (barRootAni.gameObject.activeInHierarchy && barRootAni.GetBool(aniParam))
            {
                barRootAni.SetBool(aniParam, false);
                CancelInvoke();
                Invoke("Hide", 0.5f);
            }
        }
    }

    /// <summary>
    /// Runs through Invoke after the hide animation; the resource panel returns only if the root UI
    /// is showing.
    /// </summary>
    private void Hide()
    {
        if (FUIRoot.instance != null && FUIRoot.instance.isShow)
        {
            FUIRoot.instance.resourcePanel.Show();
        }
            barRootAni.gameObject.SetActive(false);
    }

    public bool isShow
    {
        get
        {
            return barRootAni.gameObject.activeInHierarchy;
        }
    }

    /// <summary>
    /// Mirroring characters are never added, so they never get the bar.
    /// </summary>
    public void AddCha(BaseCharactor cha)
    {
        if (!cha.iSMirroring)
        {
            chaList.Add(cha);
        }
    }

    private BaseCharactor GetCha()
    {
        BaseCharactor ret = null;

        // Only the first entry is checked: if it is dead or destroyed, the result is null even
        // when later entries are alive.
        if (chaList.Count > 0)
        {
            if (chaList[0] != null && !chaList[0].dead)
            {
                ret = chaList[0];
            }
        }

        return ret;
    }
}
