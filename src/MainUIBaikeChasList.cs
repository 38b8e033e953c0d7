/*
 * Rebuilds the bestiary grid from HeroResourceManager's enemies, sorted by level. Old cells are
 * destroyed first. Enemies flagged noShowInBaike are skipped. Each remaining enemy gets a cell
 * that shows it only if it has been seen or the game is in debug mode. Cells are laid out row by
 * row or column by column, and this RectTransform is resized to fit them.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainUIBaikeChasList : MonoBehaviour {
    public MainUIBaikeChaBtt heroHeadBttPre;
    public int countPerRow = 2;
    public int countPerCol = 2;
    public float endSpace = 10f;
    /// <summary>
    /// Spacing between cell origins; frontMagin shifts the whole grid right and down.
    /// </summary>
    public Vector2 offset = new Vector2(110, 110);
    public Vector2 frontMagin;
    public AlignType alignType;

    protected RectTransform _rt;

    protected List<MainUIBaikeChaBtt> _allBtts = new List<MainUIBaikeChaBtt>();

    public virtual void Init()
    {
        _rt = GetComponent<RectTransform>();
        Dictionary<string, BaseCharactor> allMonsters = HeroResourceManager.allEnemies;
        List<BaseCharactor> allMonstersList = HeroResourceManager.SortByLevel(allMonsters);
        int heroCount = 0;
        int rowIndex;
        int colIndex;
        Vector2 size = Vector2.zero;
        int actualCount = 0;
        List<string> sawMonsters = GlobalUtil.GetAllSawEnemies();
        foreach (var btt in _allBtts)
        {
            Destroy(btt.gameObject);
        }
        _allBtts.Clear();
        foreach (var monster in allMonstersList)
        {
            if (monster.noShowInBaike)
                continue;

            MainUIBaikeChaBtt btt = Instantiate(heroHeadBttPre);
            _allBtts.Add(btt);
            // Unseen enemies still take a cell, shown as the placeholder, so grid positions do not
            // depend on what has been seen.
            if (GameManager.instance.IsDebug() || sawMonsters.Contains(monster.charactorName))
                btt.SetHero(monster);
            else
                btt.SetHero(null);
            btt.transform.SetParent(this.transform);
            RectTransform rt = btt.GetComponent<RectTransform>();
            Vector2 point = Vector2.zero;
            // VERTICAL fills rows of countPerRow and grows downward: with 2 per row, cell 3 goes
            // to row 1, column 1 at (offset.x + frontMagin.x, -offset.y - frontMagin.y). The other
            // type fills columns of countPerCol and grows rightward.
            if (alignType == AlignType.VERTICAL)
            {
                rowIndex = heroCount / countPerRow;
                colIndex = heroCount % countPerRow;
                point = new Vector2(colIndex * offset.x + frontMagin.x, -rowIndex * offset.y - frontMagin.y);
            }
            else
            {
                colIndex = heroCount / countPerCol;
                rowIndex = heroCount % countPerCol;
                point = new Vector2(colIndex * offset.x + frontMagin.x, -rowIndex * offset.y - frontMagin.y);
            }
            rt.anchoredPosition = point;
            rt.transform.localScale = new Vector3(1, 1, 1);
            actualCount++;
            heroCount++;
        }
        if (alignType == AlignType.VERTICAL)
        {
            int colCount = 0;
            // The row count rounds up: 5 cells at 2 per row give 5 / 2 = 2, plus 1, so 3 rows and
            // height = 3 * offset.y + endSpace.
            if ((actualCount % countPerRow) == 0)
                colCount = actualCount / countPerRow;
            else
                colCount = Mathf.CeilToInt(actualCount / countPerRow) + 1;
            float height = colCount * offset.y + endSpace;

            size = new Vector2(_rt.sizeDelta.x, height);
        }
        else
        {
            int rowCount = 0;
            if ((actualCount % countPerCol) == 0)
                rowCount = actualCount / countPerCol;
            else
                rowCount = Mathf.CeilToInt(actualCount / countPerCol) + 1;
            float width = rowCount * offset.x + endSpace;
            size = new Vector2(width, _rt.sizeDelta.y);
        }
        _rt.sizeDelta = size;
    }

    public List<MainUIBaikeChaBtt> allBtts
    {
        get
        {
            return _allBtts;
        }
    }
}
