/*
 * Draw button of the mystic shop. It holds per-level bean costs and rarity weights, both indexed
 * by the level button's levelIndex, and toggles itself as the shop's current draw button.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// （一、二、三、转）四种抽卡按钮
/// </summary>
public class MainUIMysticShopCaBtt : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// 抽取按钮的索引
    /// </summary>
    public int index;

    /// <summary>
    /// 魔法商店面板
    /// </summary>
    public MainUIMysticShop mysticShop;

    /// <summary>
    /// 各等级段需要的魔豆花费
    /// </summary>
    [Tooltip("各等级段需要的魔豆花费")]
    public int[] levelCosts = new int[3];

    /// <summary>
    /// 各等级段稀有度随机权重
    /// </summary>
    [Tooltip("各等级段稀有度随机权重")]
    public MysticShopLevelRarityWeight[] levelRarityWeights = new MysticShopLevelRarityWeight[3];

    /// <summary>
    /// 概率提示信息
    /// </summary>
    [Tooltip("概率提示信息")]
    public string desTipKey;

    private Animator ani;
    public string selectParam = "selected";

    /// <summary>
    /// The animator is taken from this object and drives the selected flag named by selectParam.
    /// </summary>
    void Awake()
    {
        ani = GetComponent<Animator>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicking a different button deselects the old one before assigning; clicking the
        // selected button clears the selection. Each assignment refreshes the shop's cost text.
        if (mysticShop.currentCaBtt != this)
        {
            if (mysticShop.currentCaBtt != null)
            {
                mysticShop.currentCaBtt.Select(false);
            }
            mysticShop.currentCaBtt = this;
            Select(true);
        }
        else
        {
            mysticShop.currentCaBtt = null;
            Select(false);
        }
    }

    public void Select(bool value)
    {
        ani.SetBool(selectParam, value);
    }
}
