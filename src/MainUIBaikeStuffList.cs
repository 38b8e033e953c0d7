/*
 * Pages the stuff buttons over ItemDropGuid.instance.list and shows the first page on Start.
 * Selecting a button sends its drop guide entry to the detail panel. Each page change calls
 * Render, because the buttons keep their last content until it runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainUIBaikeStuffList : MonoBehaviour {
    public List<MainUIBaikeStuffItemBtt> stuffBtts = new List<MainUIBaikeStuffItemBtt>();
    
    public MainUIItemFromBaikePanel stuffFromBaikePanel;

    int _pageIndex = 0;

    void Start() {
        Render();
    }

    public void Render() {
        int totalCount = ItemDropGuid.instance.list.Count;
        int tempPageStartIndex = _pageIndex * stuffBtts.Count;
     
        for (int i = 0; i < stuffBtts.Count; i++) {
            stuffBtts[i].SetOnClickProxy(OnClick);
            // Example: 5 buttons and 12 entries. Page 2 starts at index 10, so buttons 0-1 show
            // entries 10 and 11 and buttons 2-4 are hidden.
            int index = i + tempPageStartIndex; 

            if (index < totalCount) {
                stuffBtts[i].SetItemDropGuid(ItemDropGuid.instance.list[index]);
            } else {
                stuffBtts[i].gameObject.SetActive(false);
            }
        }

        // Select fires OnClick, so every render also refreshes the detail panel with the first
        // entry on the page.
        stuffBtts[0].Select();
    }

    public void NextPage() {
        int totalCount = ItemDropGuid.instance.list.Count;
        // 12 entries over 5 buttons give maxPage ceil(2.4) = 3, so pages 0 to 2 exist.
        int maxPage = Mathf.CeilToInt(((float)totalCount) / ((float)stuffBtts.Count));
        
        if (_pageIndex + 1 < maxPage) {
            _pageIndex++;
            Render();
        }
    }

    public void LastPage() {
        if (_pageIndex > 0) {
            _pageIndex--;
            Render();
        }
    }

    void OnClick(MainUIBaikeStuffItemBtt itemBtt) {
        stuffFromBaikePanel.showItemDropGuid(itemBtt.itemDropGuid);
    }
}
