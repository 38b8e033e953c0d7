/*
 * Builds the mission screen's grid of player-skill buttons and sizes its own RectTransform to fit
 * them. Render destroys the buttons from the previous call and creates one button per skill entity
 * in the archive. It then adds empty-slot buttons up to the number of known skills and places each
 * button through InitBtt. alignType picks whether the grid fills row by row with countPerRow
 * columns or column by column with countPerCol rows, and the same choice drives the container
 * size. Awake publishes the component as a static instance.
 */
using UnityEngine;
using System.Collections.Generic;

#region 使用方法
/*
Render() 用来初始化面板
 */
#endregion
public class MainUIMissionPSkillAllList : MonoBehaviour
{
    #region 列表属性
    /// <summary>
    /// 自动排列方式
    /// </summary>
    public AlignType alignType;
    /// <summary>
    /// 每排按钮个数
    /// </summary>
    public int countPerRow = 2;
    /// <summary>
    /// 每列按钮个数
    /// </summary>
    public int countPerCol = 2;
    /// <summary>
    /// 上下左右留白
    /// </summary>
    public float endSpace = 10;
    /// <summary>
    /// 自动排列偏离
    /// </summary>
    public Vector2 offset = new Vector2(110, 110);
    /// <summary>
    /// 按钮预制
    /// </summary>
    public MainUIMissionPSkillBtt pskillBttPre;

    /// <summary>
    /// 内部排列之前的偏离
    /// </summary>
    public Vector2 frontMagin;
    #endregion

    /// <summary>
    /// Buttons created by the last Render, kept so the next Render can destroy them before
    /// rebuilding.
    /// </summary>
    private List<MainUIMissionPSkillBtt> _allBtts = new List<MainUIMissionPSkillBtt>();
    #region 辅助属性

    private RectTransform _rt;
    #endregion


    #region 静态实例
    private static MainUIMissionPSkillAllList _instance;
    public static MainUIMissionPSkillAllList instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        // The most recently awakened list becomes the shared instance.
        _instance = this;
    }

    void Update()
    {
    }
    #endregion


    public void Render()
    {
        //首先删除所有的按钮
        for (int i = 0; i < _allBtts.Count; i++)
        {
            // Unity reports destroyed objects as null, so entries already destroyed with their
            // parent are skipped.
            if (_allBtts[i] != null)
            {
                Object.Destroy(_allBtts[i].gameObject);
            }

        }
        _allBtts.Clear();
        _rt = GetComponent<RectTransform>();
        Dictionary<string, ABasePlayerSkill> skills = PlayerSkillResourceManager.allPSkills;
        Debug.Log("总个数：" + skills.Count);
        for (int i = 0; i < GameManager.archive.playerSkills.Count; i++)
        {
            MainUIMissionPSkillBtt newBtt = Object.Instantiate(pskillBttPre);
            newBtt.SetPSkill(GameManager.archive.playerSkills[i]);
            InitBtt(newBtt, i);
            _allBtts.Add(newBtt);
        }

        // Starting at the entity count means slots are only added when there are more known skills
        // than entities; 3 entities and 5 known skills give 2 empty buttons.
        for (int i = GameManager.archive.playerSkills.Count; i < skills.Count; i++)
        {
            MainUIMissionPSkillBtt newBtt = Object.Instantiate(pskillBttPre);
            newBtt.SetPSkill(null);
            InitBtt(newBtt, i);
            _allBtts.Add(newBtt);
        }

        //设置大小
        Vector2 targetSize = Vector2.zero;
        if (alignType == AlignType.VERTICAL)
        {
            //水平放置 
            int numRowFloatCount = 0;
            // The row count is the ceiling of skills over countPerRow: 7 skills with countPerRow 2
            // leave a remainder, so 7 / 2 = 3 plus 1 gives 4 rows and a height of 4 * 110 + 10 =
            // 450 with the default offset and endSpace.
            if (skills.Count % countPerRow == 0)
            {
                numRowFloatCount = skills.Count / countPerRow;
            }
            else
            {
                numRowFloatCount = Mathf.CeilToInt(skills.Count / countPerRow) + 1;
            }
            float height = numRowFloatCount * offset.y + endSpace;
            targetSize = new Vector2(_rt.sizeDelta.x, height);
        }
        else
        {
            //垂直适配
            //垂直方向上，需要多少个单元格呢
            int numColFloatCount = 0;
            // Same ceiling as the vertical case, counted in columns of countPerCol buttons, and
            // only the width changes.
            if (skills.Count % countPerCol == 0)
            {
                numColFloatCount = skills.Count / countPerCol;
            }
            else
            {
                numColFloatCount = Mathf.CeilToInt(skills.Count / countPerCol) + 1;
            }
            float width = numColFloatCount * offset.x + endSpace;
            targetSize = new Vector2(width, _rt.sizeDelta.y);
        }
        // Only one dimension is recomputed; the other keeps the size already on the RectTransform.
        _rt.sizeDelta = targetSize;
    }

    /// <summary>
    /// Parents the button to this list and sets its anchored position from its index. In VERTICAL
    /// mode, index 5 with countPerRow 2 lands in row 2, column 1, giving x = 110 + frontMagin.x and
    /// y = -220 - frontMagin.y with the default offset; otherwise the index fills a column of
    /// countPerCol rows before moving right. Rows grow downward, so y is negated.
    /// </summary>
    private void InitBtt(MainUIMissionPSkillBtt newBtt, int index)
    {
        newBtt.transform.SetParent(this.transform);
        int rowIndex;
        int colIndex;
        //处理位置
        RectTransform mt = newBtt.GetComponent<RectTransform>();
        Vector2 anchorPos = Vector2.zero;
        if (alignType == AlignType.VERTICAL)
        {
            rowIndex = index / countPerRow;
            colIndex = index % countPerRow;
            //需要从左到右
            anchorPos = new Vector2(colIndex * offset.x + frontMagin.x, -(rowIndex) * offset.y - frontMagin.y);
        }
        else
        {
            colIndex = index / countPerCol;
            rowIndex = index % countPerCol;
            //需要从上到下
            anchorPos = new Vector2(colIndex * offset.x + frontMagin.x, -(rowIndex) * offset.y - frontMagin.y);
        }
        // Scale is reset to 1 right after this because SetParent keeps world scale by default,
        // which can leave the button with a different local scale.
        mt.anchoredPosition = anchorPos;
        //进行缩放放置
        newBtt.transform.localScale = new Vector3(1, 1, 1);
	}
}
