/*
 * Shows one page of bag items through a single item page child and a "current/total" label, with
 * back and forward paging. The page index is static, so every instance shares it and it survives
 * the panel being hidden. The item page is built from the prefab on first use, eagerly by Init or
 * lazily by the itemPage property. Each refresh sets the page number, asks the page to redraw,
 * then rewrites the label; enabling the panel runs that refresh and registers it as the static
 * instance.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIBagItemPanel : UIPanel
{
    private static UIBagItemPanel _instance;
    public Text page;
    public UIItemPage itemPagePre;
    public Transform pageRoot;
    public static int pageIndex = 0;
    private UIItemPage _itemPage;
    private static List<UIBagItemPanel> itemBagPanels = new List<UIBagItemPanel>();
    public static UIBagItemPanel instance
    {
        get
        {
            return _instance;
        }
    }
    /// <summary>
    /// Creates the page on first access; Init does the same eagerly, and both check for an existing
    /// page so a panel holds only one.
    /// </summary>
    private UIItemPage itemPage
    {
        get
        {
            if (_itemPage == null)
            {
                _itemPage = Instantiate(itemPagePre);
                _itemPage.transform.SetParent(pageRoot);
                _itemPage.transform.localPosition = Vector3.zero;
                _itemPage.transform.localScale = Vector3.one;
            }
            return _itemPage;
        }
    }



    public override void Show()
    {

        gameObject.SetActive(true);
    }
    void OnEnable()
    {
        UpdateCurrentPage();
        _instance = this;
    }
    public override void Hide()
    {

        gameObject.SetActive(false);
    }
    public override void Init()
    {
        if (_itemPage != null) return;
        _itemPage = Instantiate(itemPagePre);
        _itemPage.transform.SetParent(pageRoot);
        _itemPage.transform.localPosition = Vector3.zero;
        _itemPage.transform.localScale = Vector3.one;
    }

    public void Render()
    {
        UpdateCurrentPage();
    }
    public void UpdateCurrentPage()
    {
        itemPage.pageNum = pageIndex;
        itemPage.UpdateBagItems();
        UpdatePageText();
    }
    public void ShowLastPageBagItems()
    {
        UIBagItemBtt.CancelCurrentBttSelect();
        // Paging back stays possible while the page index is out of range after a reload.
        if (pageIndex > 0)
        {
            pageIndex--;
            itemPage.pageNum = pageIndex;
            itemPage.UpdateBagItems();
            UpdatePageText();
        }
    }
    public void ShowNextPageBagItems()
    {
        UIBagItemBtt.CancelCurrentBttSelect();
        // The last valid index is pageCount - 1, so with 5 pages the index stops at 4; with no
        // archive loaded, forward paging does nothing.
        if (GameManager.archive != null && pageIndex < GameManager.archive.bag.pageCount - 1)
        {
            pageIndex++;
            itemPage.pageNum = pageIndex;
            itemPage.UpdateBagItems();

            UpdatePageText();
        }
    }
    private void UpdatePageText()
    {
        int pageCount = 0;
        if (GameManager.archive != null)
        {
            pageCount = GameManager.archive.bag.pageCount;
        }
        // Example: index 2 with 5 pages reads "3/5"; without an archive the total falls back to 0.
        page.text = string.Empty + (pageIndex + 1) + "/" + pageCount;
    }
    public static void UpdateBag()
    {
        // Walks backwards so that RemoveAt on a destroyed panel doesn't shift entries not yet
        // visited.
        for (int i = itemBagPanels.Count - 1; i >= 0; i--)
        {
            if (itemBagPanels[i] != null)
            {
                itemBagPanels[i].UpdateCurrentPage();
            }
            else{
                itemBagPanels.RemoveAt(i);
            }
        }
    }
}
