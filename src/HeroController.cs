/*
 * Lets the player pick and move characters of one camp with the mouse. DoUpdate turns a left click
 * into a world point. Hitting a body of the controlled camp selects that character, and clicking
 * elsewhere sends the selected character there. Selection runs from SelectHero to DoSelectHero,
 * which looks the character up by id, attaches a shared ring scaled to body size and raises
 * onSelectHeroEvent. Update drops the selection when the selected character changes camp.
 * AfterFinishMove is the move callback that gives control back and hides the destination marker.
 */
using UnityEngine;
using Syrivel.plugins;
using System;

/// <summary>
/// 英雄控制器，只能控制己方的
/// 暂时做成Controller的子类
/// </summary>
public class HeroController : BaseController
{
    private static HeroController _instance;
    public static HeroController instance
    {
        get
        {
            return _instance;
        }
    }
    /// <summary>
    /// Physics2D layer mask used to find character bodies under the cursor.
    /// </summary>
    public LayerMask heroBodyLayer;
    /// <summary>
    /// 操作的只能是己方阵营
    /// </summary>
    public CampType camp;
    /// <summary>
    /// 不能行走的时候怎么发声
    /// </summary>
    public SoundData noWalkSound;
    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    ///当前控制的选中的英雄
    /// </summary>
    public BaseCharactor currentHero;

    /// <summary>
    /// 当前控制移动的角色
    /// </summary>
    public BaseCharactor currentMoveHero;

    public event Action<BaseCharactor> onSelectHeroEvent;
    protected override void Update()
    {
        base.Update();

        if(currentHero != null)
        {
            // The destination marker is hidden whenever the selected hero is idle.
            if(currentHero.isIdle)
            {
                EFXManager.instance.GoToOff();
            }

            //switch the to camp false
            if(currentHero.camp != camp)
            {
                // A selected character that no longer belongs to the controlled camp is stopped,
                // deselected and its marker hidden.
                currentHero.behaviour.Idle();
                UnSelectHero();
                EFXManager.instance.GoToOff();
            }
        }

        if (Input.GetKeyDown(KeyCode.G) && currentHero != null)
        {
            // Pressing G calls Grow on the selected hero with a random value from 0.2 to 5.
            currentHero.behaviour.Grow(UnityEngine.Random.Range(0.2f, 5f));
        }
    }

    public override void DoUpdate()
    {
        if (enable && Input.GetMouseButtonDown(0) && !GameManager.instance.paused)
        {
            // The 2D overlap test below uses only x and y of this point.
            Vector3 worldP = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D body = Physics2D.OverlapPoint(worldP,heroBodyLayer);

            if (body != null)
            {
                CharactorBody cb = body.GetComponent<CharactorBody>();

                // Clicking a body of another camp or one with forbidControl does nothing, not even
                // a deselect.
                if (cb != null && cb.charactor.camp == camp && !cb.charactor.forbidControl)
                {
                    SelectHero(cb.charactor);
                }
            }
            else
            {
                // A click on empty ground moves the selected hero only while it is valid and still
                // in the controlled camp; otherwise AfterFinishMove just releases it.
                if (CharactorUtil.IsValid(currentHero))
                {
                    if (currentHero.camp == camp)
                    {
                        // currentMoveHero is set even when forbidControl then blocks the move.
                        currentMoveHero = currentHero;
                        if (!currentMoveHero.forbidControl)
                        {
                            MoveHeroTo(worldP);
                        }
                    }
                    else
                    {
                        AfterFinishMove(currentHero);
                    }
                }
            }
           
        }
    }

    private void MoveHeroTo(Vector2 worldPoint)
    {
        // A point with no grid node or an unwalkable node plays noWalkSound instead of moving.
        GridNode gn = MapGridFactory.instance.GetNode(worldPoint);

        if(gn != null && gn.walkable)
        {
            BaseCharactor cha = this.currentHero;
            if(cha != null)
            {
                // Only when the behaviour accepts the move is the hero marked as
                // player-controlled, given the AI target and shown the marker; AfterFinishMove
                // runs when the move ends.
                if(cha.behaviour.MoveWithEvent(worldPoint,true,true,true,AfterFinishMove))
                {
                    cha.soundManager.PlayYes();
                    cha.playerControl = true;
                    cha.ai.moveToPos = worldPoint;
                    if(EFXManager.instance != null)
                        EFXManager.instance.GoTo(worldPoint);
                }
            }
        }
        else
        {
            if(noWalkSound != null && noWalkSound.clip != null &&  GlobalSoundManager.instance != null)
            {
                GlobalSoundManager.instance.PlaySound(noWalkSound);
            }
        }
    }

    /// <summary>
    /// Clears playerControl on the hero that moved, but hides the marker only if that hero is still
    /// selected or nothing is selected, so a finished move by an earlier selection leaves the new
    /// hero's marker alone.
    /// </summary>
    void AfterFinishMove(BaseCharactor hero)
    {
        hero.playerControl = false;
        if(EFXManager.instance != null)
        {
            if (currentHero == hero || currentHero == null)
            {
                EFXManager.instance.GoToOff();
            }
        }
    }
    /// <summary>
    /// 取消一个英雄的选择
    /// </summary>
    public void UnSelectHero()
    {
        // The ring is hidden but kept for reuse; onSelectHeroEvent is not raised on this path.
        if(currentHero != null)
        {
            if (selectedRing != null)
            {
                selectedRing.gameObject.SetActive(false);
            }
            currentHero = null;
        }
    }
    /// <summary>
    /// 选择一个英雄，这方法给按钮点击英雄事件，可以只用作UI显示
    /// </summary>
    /// <param name="hero"></param>
    public void SelectHero(BaseCharactor hero)
    {
        // A null hero clears the selection; a disabled hero or one of another camp is ignored and
        // the current selection stays.
        if (hero == null)
        {
            UnSelectHero();
        }
        else
        {
            if (hero.enableCharactor && hero.camp == camp)
            {
                if (hero != null)
                {
                    DoSelectHero(hero.id);
                }
                else
                {
                    DoSelectHero(null);
                }
            }
        }
    }

    GameObject selectedRingPre;
    GameObject selectedRing;
	Vector3 selectedRingOffset = new Vector3(0,0,0.001f);
    /// <summary>
    /// Ring scale per body type: small 0.8, middle 1.0, anything else 1.2.
    /// </summary>
    float smallBodySRMul = 0.8f;
    float middleBodySRMul = 1.0f;
    float bigBodySRMul = 1.2f;

    /// <summary>
    /// Resolves the id through GameScriptManager; if the lookup fails the ring is hidden,
    /// currentHero becomes null and onSelectHeroEvent still fires with null.
    /// </summary>
    private void DoSelectHero(string id)
    {
        BaseCharactor cha = null;
        if(id != null)
        {
            cha = GameScriptManager.instance.GetScript(id) as BaseCharactor;
        }
        if (cha != null)
        {
            cha.soundManager.PlayWhat();

            GameObject go = GetSelectedRing();
            go.gameObject.SetActive(true);
            // Parenting the ring to the hero makes it follow; localPosition and localScale are set
            // afterwards so they are relative to the hero.
            go.transform.SetParent(cha.transform);

            go.transform.localPosition = selectedRingOffset;
			if (cha.bodyType == BodyTyp.Small)
			{
                go.transform.localScale = Vector3.one * smallBodySRMul;
			}
			else if (cha.bodyType == BodyTyp.Middle)
			{
                go.transform.localScale = Vector3.one * middleBodySRMul;
			}
			else
			{
                go.transform.localScale = Vector3.one * bigBodySRMul;
			}
        }
        else
        {
            if (selectedRing != null)
            {
                selectedRing.gameObject.SetActive(false);
            }
        }
        currentHero = cha;


        if (onSelectHeroEvent != null)
        {
            onSelectHeroEvent(currentHero);
        }
    }

    /// <summary>
    /// Loads the UI/SelectedRing prefab and creates one ring instance on first use, inactive until
    /// DoSelectHero shows it.
    /// </summary>
    GameObject GetSelectedRing()
    {
        if (selectedRing != null)
        {
            return selectedRing;
        }
        if (selectedRingPre == null)
        {
            selectedRingPre = (GameObject)Resources.Load("UI/SelectedRing");
        }
        selectedRing = (GameObject)Instantiate(selectedRingPre);
        selectedRing.gameObject.SetActive(false);
        return selectedRing;
    }
    /// <summary>
    /// 设置当前单击选中的时候的时候事件
    /// </summary>
    /// <param name="onSelectHero"></param>
    public void SetOnSelectHeroEvent(Action<BaseCharactor> onSelectHero)
    {
        // Assignment replaces every handler added earlier with += instead of adding this one.
        this.onSelectHeroEvent = onSelectHero;
    }
}
