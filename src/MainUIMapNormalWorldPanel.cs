/*
 * World map split into horizontal pages that the player drags between. Dragging or calling NextMap
 * and LastMap changes the 1-based mapIndex, moves the scroll target by one map width, and reveals
 * that page's level buttons one by one. Update eases the scroll rectangle toward the target each
 * frame, and the chosen page is saved to the archive so that Show returns to it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
public class MainUIMapNormalWorldPanel : MainUIMapWorldPanel,IDragHandler,IBeginDragHandler,IEndDragHandler
{
    public SoundData scrollNextSound;
    public SoundData scrollBackSound;
    public SoundData cantScrollSound;
    public WorldShowRectPanel worldShowPanel;

    public RectTransform mapShowRect;
    public RectTransform mapscroll;
    public LevelBttPage[] levelBttPages;
    public int mapIndex = 1;
    public int mapCount;

    public float mapWidth;
    public float fingerSlideFactor = 20;
    [Range(0, 1)]
    public float scrollFactor = 0.1f;
    /// <summary>
    /// The scroll position at Awake is the origin for page offsets: page n targets origin x minus
    /// (n - 1) times mapWidth, so page 3 with width 1000 lands at origin minus 2000.
    /// </summary>
    private Vector2 _initP;
    private Vector2 _targetP;

    private Vector3 _rawPos;
    private bool _down;


    private void Awake()
    {
        _initP = mapscroll.anchoredPosition;
        _targetP.x = _initP.x;
        _targetP.y = _initP.y;
    }
    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    /// <summary>
    /// Only the direction counts: releasing to the right of the press goes back one page, and
    /// anything else, including no movement, goes forward.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (eventData.pressPosition.x < eventData.position.x)
        {
            LastMap();
        }
        else
        {
            NextMap();
        }
    }
    void Update()
    {
        // Each frame covers scrollFactor of the remaining distance, so 0.1 moves a tenth of the
        // gap per frame and slows down near the target.
        mapscroll.anchoredPosition = Vector2.Lerp(mapscroll.anchoredPosition, _targetP, scrollFactor);
    }
    private void ShowLevelBtts()
    {
        // Started and stopped by name so that a running reveal is cancelled before a new one
        // starts.
        StopCoroutine("DoShowLevelBtts");
        StartCoroutine("DoShowLevelBtts");
    }
    /// <summary>
    /// Hides every button on the page, including inactive ones, then shows them one every 0.05
    /// seconds. Only after the last one does it save the page index and its big-scene index.
    /// </summary>
    IEnumerator DoShowLevelBtts()
    {
        levelBttPages[mapIndex - 1].gameObject.SetActive(true);

        MapLevelBtt[] levelBtts = levelBttPages[mapIndex - 1].GetComponentsInChildren<MapLevelBtt>(true);
        for (int i = 0; i < levelBtts.Length; i++)
        {
            levelBtts[i].Hide();
        }
        for (int i = 0; i < levelBtts.Length; i++)
        {
            levelBtts[i].Show();
            yield return new WaitForSeconds(0.05f);
        }
        yield return new WaitForSeconds(0.05f);
        GameManager.bigSceneIndexTemp = levelBttPages[mapIndex - 1].bigSceneIndex;
        GameManager.archive.otherData.bigMapIndex = mapIndex;
    }
    private void HideLevelBtts()
    {
        // Without includeInactive this only finds buttons that are currently active.
        MapLevelBtt[] levelBtts = levelBttPages[mapIndex - 1].GetComponentsInChildren<MapLevelBtt>();
        for (int i = 0; i < levelBtts.Length; i++)
        {
            levelBtts[i].Hide();
        }
    }
    public void NextMap()
    {
        // mapIndex is 1-based and capped by mapCount; at the limit only the refusal sound plays.
        if (mapIndex < mapCount)
        {
            GlobalSoundManager.instance.PlaySound(scrollNextSound);
            HideLevelBtts();
            mapIndex++;
            _targetP.x = _initP.x - (mapIndex - 1) * mapWidth;
            worldShowPanel.Select(mapIndex - 1);
            ShowLevelBtts();
        }
        else 
        {
            GlobalSoundManager.instance.PlaySound(cantScrollSound);
        }
    }
    public void LastMap()
    {
        if (mapIndex > 1)
        {
            GlobalSoundManager.instance.PlaySound(scrollBackSound);
            HideLevelBtts();
            mapIndex--;
            _targetP.x = _initP.x - (mapIndex - 1) * mapWidth;
            worldShowPanel.Select(mapIndex - 1);
            ShowLevelBtts();
        }
        else
        {
            GlobalSoundManager.instance.PlaySound(cantScrollSound);
        }
    }
    /// <summary>
    /// Restores the saved page clamped to 1 through the page count, and jumps straight there
    /// instead of easing.
    /// </summary>
    private void ScrollToCurrentPage()
    {
        int levelIndex = GameManager.archive.otherData.bigMapIndex;
        mapIndex = levelIndex;
        if (mapIndex < 1)
        {
            mapIndex = 1;
        }
        else if (mapIndex > levelBttPages.Length)
        {
            mapIndex = levelBttPages.Length;
        }
        worldShowPanel.Select(mapIndex - 1);
        _targetP.x = _initP.x - (mapIndex - 1) * mapWidth;
        mapscroll.anchoredPosition = _targetP;
    }

    public override void Show()
    {
        gameObject.SetActive(true);
        ScrollToCurrentPage();
        for (int i = 0; i < levelBttPages.Length; i++)
        {
            levelBttPages[i].gameObject.SetActive(false);
        }     
        ShowLevelBtts();
    }

    public override void Hide()
    {
        gameObject.SetActive(false);
    }

    public override void Init()
    {
    }
}
