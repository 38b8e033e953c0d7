/*
 * Builds the grid of hero head buttons in the hero selection step, destroying and recreating every
 * button on each Render. Outside debug mode the owned heroes come first, and empty placeholders
 * pad the grid up to the total hero count. In debug mode every known hero gets a button, and any
 * hero missing from the archive is added to it. Each button's select event goes through the hero
 * panel singleton, and the container is resized along its layout axis to fit the grid.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MainUIMissionHeroAllList : MonoBehaviour
{
    public MainUIMissionHeroHeadBtt heroHeadBttPre;

    public int countPerRow = 2; // 每行按钮数
    public int countPerCol = 2; // 每列按钮数
    public float endSpace = 10f; // 尾部留白
    public Vector2 offset = new Vector2(110f, 110f);
    public Vector2 frontMagin;
    public AlignType alignType;

    RectTransform _rt;
    /// <summary>
    /// Static handle set in Awake, so the most recently awakened instance wins.
    /// </summary>
    private static  MainUIMissionHeroAllList _instance;

    List<MainUIMissionHeroHeadBtt> _allBtts = new List<MainUIMissionHeroHeadBtt>();

    public static MainUIMissionHeroAllList instance
    {
        get
        {
            return MainUIMissionHeroAllList._instance;
        }
    }

    void Awake()
    {
        MainUIMissionHeroAllList._instance = this;
    }

    public void Render()
    {
        for (int i = 0; i < _allBtts.Count; i++)
        {
            // 移除掉所有的按钮预制
            if (_allBtts[i] != null)
            {
                // Old buttons are destroyed rather than reused, so any reference to a button from
                // an earlier Render points at a destroyed object afterwards.
                Destroy(_allBtts[i].gameObject);
            }
        }
        _allBtts.Clear();

        _rt = GetComponent<RectTransform>();
        Dictionary<string, BaseCharactor> heros = HeroResourceManager.allHeros;

        if (!GameManager.instance.IsDebug())
        {
            for (int i = 0; i < GameManager.archive.heros.Count; i++)
            {
                MainUIMissionHeroHeadBtt newBtt = GameObject.Instantiate(heroHeadBttPre);
                newBtt.SetHero(GameManager.archive.heros[i]);

                InitBtt(newBtt, i);

                _allBtts.Add(newBtt);
            }

            // Placeholders start at the owned count so their indices continue the grid; if the
            // archive holds as many heroes as the manager or more, this loop adds nothing.
            for (int i = GameManager.archive.heros.Count; i < heros.Count; i++)
            {
                MainUIMissionHeroHeadBtt newBtt = GameObject.Instantiate(heroHeadBttPre);
                newBtt.SetHero(null);
                InitBtt(newBtt, i);
                _allBtts.Add(newBtt);
            }

        }
        else {

            int count = 0;
            foreach (var pair in heros)
            {
                MainUIMissionHeroHeadBtt newBtt = GameObject.Instantiate(heroHeadBttPre);
                // In debug mode a hero missing from the archive is built from its template and
                // saved, so every button gets an entity.
                HeroEntity entity = GameManager.archive.GetHero(pair.Key);
                if (entity == null)
                {
                    entity = new HeroEntity(pair.Value);
                    GameManager.archive.AddHero(entity);
                }
                newBtt.SetHero(entity);
                InitBtt(newBtt, count);
                _allBtts.Add(newBtt);
                count++;
            }
        }

        Vector2 newSize = Vector2.zero;
        if (alignType == AlignType.VERTICAL)
        {
            int rowCount = 0;
            // The row count is a ceiling division: 5 heroes at 2 per row give 5 % 2 = 1, so the
            // result is 5 / 2 = 2, plus 1, which makes 3 rows.
            if (heros.Count % countPerRow == 0)
            {
                rowCount = heros.Count / countPerRow;
            }
            else
            {
                rowCount = Mathf.CeilToInt(heros.Count / countPerRow) + 1;
            }

            // The height covers every row plus the trailing gap; 3 rows at offset 110 with
            // endSpace 10 give 340.
            float height = rowCount * offset.y + endSpace;
            newSize = new Vector2(_rt.sizeDelta.x, height);
        }
        else
        {
            // Horizontal layout counts columns instead, with countPerCol buttons stacked in each
            // column.
            int rowCount = 0;
            if (heros.Count % countPerCol == 0)
            {
                rowCount = heros.Count / countPerCol;
            }
            else
            {
                rowCount = Mathf.CeilToInt(heros.Count / countPerCol) + 1;
            }

            float width = rowCount * offset.x + endSpace;
            newSize = new Vector2(width, _rt.sizeDelta.y);
        }
        _rt.sizeDelta = newSize;

    }

    void OnBttSelect(MainUIMissionHeroHeadBtt btt)
    {

        MainUIMissionHeroPanel.instance.OnHeroBttClick(btt);
    }

    // 初始化按钮
    void InitBtt(MainUIMissionHeroHeadBtt newBtt, int index)
    {
        // The handler is attached once per new button, and since buttons are recreated on each
        // Render, handlers do not pile up.
        newBtt.OnSelectEvent += OnBttSelect;
        newBtt.transform.SetParent(transform);
        int row;
        int col;
        RectTransform rt = newBtt.GetComponent<RectTransform>();

        Vector2 attr = Vector2.zero;
        if (alignType == AlignType.VERTICAL)
        {
            // Vertical layout fills rows left to right: with 2 per row, index 3 lands at row 1,
            // column 1, which is (110 + frontMagin.x, -110 - frontMagin.y) with the default
            // offsets.
            row = index / countPerRow;
            col = index % countPerRow;
            attr = new Vector2(col * offset.x + frontMagin.x, -row * offset.y - frontMagin.y);
        }
        else
        {
            // Horizontal layout fills columns top to bottom: with 2 per column, index 3 lands at
            // column 1, row 1.
            col = index / countPerCol;
            row = index % countPerCol;
            attr = new Vector2(col * offset.x + frontMagin.x, -row * offset.y - frontMagin.y);
        }

        rt.anchoredPosition = attr;
        // Scale is reset after reparenting, because SetParent keeps the world scale by default and
        // the parent canvas may be scaled.
        rt.transform.localScale = new Vector3(1, 1, 1);
    }
}
