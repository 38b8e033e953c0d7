/*
 * Builds the scrolling grid of skill buttons for the skill panel. Init destroys the previous
 * buttons and makes sure the archive holds an entity for every skill known to
 * PlayerSkillResourceManager, appending missing ones locked at level 0. It then creates one button
 * per archive entity in archive order and sets the container height from the row count. The panel
 * reads allBtts to pick a default selection.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/*
 * 1、技能按钮默认指向所有技能
 */
public class MainUIPSkillPanelList : MainUIWorkPanel
{
    public MainUIPSkillShowBtt pSkillBttPre;

    /// <summary>
    /// 每列按钮的个数
    /// </summary>
    public int countPerCol = 3;
    /// <summary>
    /// 单元格的大小 (单位：像素)
    /// </summary>
    public Vector2 cellSize;
    /// <summary>
    /// 第一个单元格的偏移(像素)
    /// </summary>
    public Vector2 beginPadding;
    /// <summary>
    /// 下面与最后一个单元格的偏移(像素)
    /// </summary>
    public float bottomPadding;

    private List<MainUIPSkillShowBtt> _allBtts = new List<MainUIPSkillShowBtt>();

    #region 公共方法

    public override void Show()
    {
    }

    public override void Hide()
    {
    }


    #endregion

    public override void Init()
    {
        //第一步删除所有的
        for (int i = 0; i < allBtts.Count; i++)
        {
            if (allBtts[i] != null)
            {
                Object.Destroy(allBtts[i].gameObject);
            }

        }
        allBtts.Clear();
        #region 第一步，检查是否所有的PlayerSkill都已经绑定上了
        // This writes to the archive: afterwards each known skill name has an entity in
        // playerSkills, matched by exact name.
        foreach (KeyValuePair<string, ABasePlayerSkill> item in PlayerSkillResourceManager.allPSkills)
        {
            bool flag1 = true;
            for (int j = 0; j < GameManager.archive.playerSkills.Count; j++)
            {
                if (GameManager.archive.playerSkills[j].skillName == item.Key)
                {
                    flag1 = false;
                    break;
                }
            }
            if (flag1)
            {
                PlayerSkillEntity tempPskillItem = new PlayerSkillEntity();
                tempPskillItem.skillName = item.Key;
                tempPskillItem.level = 0;
                tempPskillItem.locked = true;
                GameManager.archive.playerSkills.Add(tempPskillItem);
            }
        }
        #endregion



        for (int i = 0; i < GameManager.archive.playerSkills.Count;i++ )
        {
            MainUIPSkillShowBtt newBtt = Object.Instantiate(pSkillBttPre);
            newBtt.SetSkill(GameManager.archive.playerSkills[i]);
            InitBtt(newBtt, i);
            allBtts.Add(newBtt);

        }

        //设置滚动容器的高度
        RectTransform rt = GetComponent<RectTransform>();
        Vector2 targetSize = rt.sizeDelta;
        // For 7 buttons and countPerCol 3, 7 / 3 is 2 in integer math and the +1 gives 3 rows, so
        // the height is beginPadding.y + bottomPadding + 3 * cellSize.y.
        int rowCount = Mathf.CeilToInt(allBtts.Count / countPerCol) + 1;
        targetSize.y = beginPadding.y + bottomPadding + rowCount * cellSize.y;
        rt.sizeDelta = targetSize;
    }


    /// <summary>
    /// Positions run left to right across countPerCol columns and then down: index 4 with
    /// countPerCol 3 is row 1, column 1, at x = beginPadding.x + cellSize.x and y =
    /// -(beginPadding.y + cellSize.y).
    /// </summary>
    private void InitBtt(MainUIPSkillShowBtt newBtt,int index)
    {
        //设置为自己的子物体
        newBtt.transform.SetParent(this.transform);
        //进行缩放放置
        newBtt.transform.localScale = Vector3.one;
        //处理位置
        RectTransform mt = newBtt.GetComponent<RectTransform>();
        Vector2 anchorPos = Vector2.zero;
        //横竖排版相反
        int rowIndex = Mathf.CeilToInt(index / countPerCol);
        int colIndex = index % countPerCol;
        anchorPos.x = beginPadding.x + colIndex * cellSize.x;
        anchorPos.y = -(beginPadding.y + rowIndex * cellSize.y);
        mt.anchoredPosition = anchorPos;
    }




    #region 公共属性
    public List<MainUIPSkillShowBtt> allBtts
    {
        get { return _allBtts; }
    }
    #endregion
}
