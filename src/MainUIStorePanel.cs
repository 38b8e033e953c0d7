/*
 * Storage tab: shows the store's contents one page at a time through a fixed set of item buttons,
 * and lets the player page, sort and buy extra pages with diamonds. pageNum is static, so the page
 * index is shared and survives hiding and showing. Each page change or sort first clears the
 * current bag button selection.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 仓库页面
/// </summary>
public class MainUIStorePanel : MainUIWorkPanel
{
    /// <summary>
    /// 背包面板
    /// </summary>
    public MainUIShopBagPanel shopBagPanel;

    /// <summary>
    /// 仓库的子按钮
    /// </summary>
    public UIStoreItemBtt[] storeBtts = new UIStoreItemBtt[12];

    /// <summary>
    /// 当前的页码索引
    /// </summary>
    [ReadOnly]
    public static int pageNum;

    /// <summary>
    /// 页码文本
    /// </summary>
    public Text page;

    /// <summary>
    /// 钻石不足提示内容键
    /// </summary>
    public string noDiamondKey = "noDiamond";

    /// <summary>
    /// 确认购买页面提示内容
    /// </summary>
    public string sureBuyTipKey = "store.sure.buy";

    private static MainUIStorePanel _instance;
    public static MainUIStorePanel instance
    {
        get
        {
            return _instance;
        }
    }
    void Awake()
    {
        _instance = this;
    }

    public override void Show()
    {
        gameObject.SetActive(true);
        shopBagPanel.Show();
        UpdateCurrentPage();
        MainUIShopResourcePanel.instance.ShowResource(false);
    }
    public override void Hide()
    {
        gameObject.SetActive(false);
        shopBagPanel.Hide();
    }

    private void ShowNoDiamondTip()
    {
        FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noDiamondKey), FrameTipIcon.Sad);
    }

    public void ShowLastPageItems()
    {
        UIBagItemBtt.CancelCurrentBttSelect();
        // Paging back stays possible while the page index is out of range after a reload.
        if (pageNum > 0)
        {
            pageNum--;
            UpdateCurrentPage();
        }
    }

    public void ShowNextPageItems()
    {
        UIBagItemBtt.CancelCurrentBttSelect();
        // The upper bound is store.size − 1, so pages run from 0 to size − 1.
        if (GameManager.archive != null && pageNum < GameManager.archive.store.size - 1)
        {
            pageNum++;
            UpdateCurrentPage();
        }
    }


    public void Sort()
    {
        UIBagItemBtt.CancelCurrentBttSelect();
        GameManager.archive.store.Sort();
        UpdateCurrentPage();
    }

    public void UpdateCurrentPage()
    {
        // Each button shows store slot start + its position; with 12 buttons, page 2 covers slots
        // 24 to 35. Each button also receives its slot index.
        int start = pageNum * storeBtts.Length;
        if (GameManager.archive != null)
        {
            for (int i = start; i < start + storeBtts.Length; i++)
            {
                storeBtts[i - start].SetItem(GameManager.archive.store.GetItemAt(i), i);
            }
        }
        else
        {
            // Without an archive, every button is cleared but still gets its slot index.
            for (int i = start; i < start + storeBtts.Length; i++)
            {
                storeBtts[i - start].SetItem(null, i);
            }
        }
        UpdatePageText();
    }

    private void UpdatePageText()
    {
        int pageSize = 0;
        if (GameManager.archive != null)
        {
            pageSize = GameManager.archive.store.size;
        }
        // Shows a 1-based page over the page count, such as 3/5; without an archive the total
        // reads 0.
        page.text = string.Empty + (pageNum + 1) + "/" + pageSize;
    }

    /// <summary>
    /// 当前扩容所花费的钻石
    /// </summary>
    private int nowCost
    {
        get
        {
            // The (int) truncation applies before C is added; size 2 with A = 10, B = 2 and C = 5
            // gives 10 × 4 + 5 = 45.
            int size = GameManager.archive.store.size;    //  y = A * x^B + C
            return (int)(Mathf.Pow(size, GameInitConfigUtil.config.storeB) * GameInitConfigUtil.config.storeA) + GameInitConfigUtil.config.storeC;
        }
    }

    public void BuyPage()
    {
        int cost = nowCost;
        // The diamond check happens before confirmation; OnSureEvent recomputes the cost when the
        // player confirms.
        if (GameManager.archive.GetDiamond() < cost)
        {
            ShowNoDiamondTip();
        }
        else
        {
            UIUseDiamondPanel.instance.Show(cost, LanguageUtil.GetUIValue(sureBuyTipKey), OnSureEvent);
        }
    }

    private void OnSureEvent(bool sure)
    {
        if (sure)
        {
            int cost = nowCost;
            GameManager.archive.AddDiamond(-cost);
            // Adding a page only refreshes the page counter; the visible items stay as they were.
            GameManager.archive.store.size++;
            UpdatePageText();
        }
    }
}
