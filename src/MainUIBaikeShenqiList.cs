/*
 * Pages a fixed set of combination buttons over one list formed by two sources: fusion
 * combinations whose target item is equipment come first, then every posy combination in
 * ItemPosyConfig. Render fills the current page and selects the first button. NextPage and
 * LastPage move the page index and render again. A button click reaches OnClick, which passes that
 * button's combination to the details panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainUIBaikeShenqiList : MonoBehaviour {
    public List<MainUIBaikeCombinationItemBtt> shenqiBtts = new List<MainUIBaikeCombinationItemBtt>();

    public MainUIShenqiBaikePanel shenqiBaikePanel;

    /// <summary>
    /// Zero-based page number; a page holds as many entries as there are buttons.
    /// </summary>
    int _pageIndex = 0;
    List<FusionCombination> _fList;
    /// <summary>
    /// Built on first use and then cached, so later changes to ItemFusionConfig do not reach this
    /// list.
    /// </summary>
    List<FusionCombination> fList{
        get {
            if (_fList == null) {
                _fList = new List<FusionCombination>();
                for (int i = 0; i < ItemFusionConfig.instance.fusionCombinations.Length; i++) {
                    if (ItemFusionConfig.instance.fusionCombinations[i].targetItem.IsEquipment) {
                        _fList.Add(ItemFusionConfig.instance.fusionCombinations[i]);
                    }
                }
            }

            return _fList;
        }
    }

    void Start() {
        Render();
    } 

    public void Render() {
        int totalCount = ItemPosyConfig.instance.combinations.Length + fList.Count;
        int tempPageStartIndex = _pageIndex * shenqiBtts.Count;
     
        for (int i = 0; i < shenqiBtts.Count; i++) {
            shenqiBtts[i].SetOnClickProxy(OnClick);
            // Example: 6 buttons, 4 fusion and 5 posy entries give a total of 9. On page 1, index
            // runs from 6 to 11, so buttons 0-2 get posy entries 2, 3 and 4 (index minus 4) and
            // buttons 3-5 are hidden.
            int index = i + tempPageStartIndex; 

            if (index < fList.Count) {
                FusionCombination fcItem = fList[index];
                shenqiBtts[i].SetFusionCombination(fcItem);
            } else if (index < totalCount) {
                int tempI = index - fList.Count;
                PosyCombination posy = ItemPosyConfig.instance.combinations[tempI];
                shenqiBtts[i].SetPosyCombination(posy);
            } else {
                shenqiBtts[i].gameObject.SetActive(false);
            }
        }

        shenqiBtts[0].Select();
    }

    public void NextPage() {
        int totalCount = ItemPosyConfig.instance.combinations.Length + fList.Count;
        // With 9 entries and 6 buttons, maxPage is ceil(1.5) = 2, so page 1 is the last page; with
        // no entries maxPage is 0 and the page never moves.
        int maxPage = Mathf.CeilToInt(((float)totalCount) / ((float)shenqiBtts.Count));
        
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

    void OnClick(MainUIBaikeCombinationItemBtt itemBtt) {
        // The posy combination is checked first, so it wins if a button holds both kinds.
        if (itemBtt.posyCombination != null) {
            shenqiBaikePanel.ShowPosyCombination(itemBtt.posyCombination);
        } else if (itemBtt.fusionCombination != null) {
            shenqiBaikePanel.ShowFusionCombination(itemBtt.fusionCombination);
        }
    }
}
