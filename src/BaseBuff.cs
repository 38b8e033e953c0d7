/*
 * A timed status effect on a character reached through a CharactorBuffManager, with virtual Enter,
 * Execute and Exit hooks for subclasses. StartExecute stamps the start time and runs a coroutine
 * that calls Enter once and then Execute every frame until timeLength seconds pass, then Exit.
 * During that time it sets the character's controlPriority to priority, and it resets it to 0
 * afterwards, refreshing properties both times. Update separately applies periodic damage and
 * property growth, and removes the buff once the character dies. RemoveSelf is the teardown path
 * and runs at most once.
 */
using UnityEngine;
using System.Collections;

public class BaseBuff : MonoBehaviour
{
    /// <summary>
    /// Supplies the character through cha; RemoveSelf only restores the material and unregisters
    /// when this is set.
    /// </summary>
    public CharactorBuffManager buffManager;

    [Header("是否是负面状态")]
    public bool debuff;

    [AutoName]
    public string buffName;

    [Tooltip("别名，用于界面显示的名称")]
    public string alias;

    [Tooltip("是否与bodyAniRoot的localscale关联")]
    public bool relationToBodyAniRootScale;

    [Tooltip("buff提示的物体，比如晕眩头上冒的星星")]
    public GameObject buffTip;

    public Material buffMaterial;

    [Tooltip("是否是持续性材质")]
    public bool continueMaterial;

    [Tooltip("材质改变时间，只有在不是持续性材质时有效")]
    public float materialTime;

    //结束时间相对开始时间的差值
    public float timeLength;

    [Header("是否可叠加")]
    public bool superposition;

    [Header("最大叠加次数，小于等于零时，无限制")]
    public int maxSuperpositionCount;

    

    [Tooltip("buff位置偏移")]
    public Vector3 buffOffSet;

    public PositionType buffPosition;


    /// <summary>
    /// Bonus returned by GetPropertyAddition while active; each periodic tick adds continueProperty
    /// to it, so it keeps growing.
    /// </summary>
    public PropertyEntity property;

    #region 持续的属性
    public float amount;//持续的属性
    public bool isContinue;
    public float interval;//间隔
    public int continueAmount;
    public HurtType continueAmountType;
    public PropertyEntity continueProperty;

    #endregion
    protected float _startTime;

    protected bool _active;//激活状态


    public bool destrotyAfterFinished;
    public bool autoActive;
    public int priority;

    /// <summary>
    /// 描述
    /// </summary>
    [TextArea]
    public string description;

    private void Start()
    {
        // A buff started while its GameObject was inactive sets autoActive, so it starts here once
        // the object becomes active.
        if (autoActive)
        {
            StartExecute();
        }
    }

    /// <summary>
    /// Starts at 0, so the first periodic tick fires on the first active Update once Time.time is
    /// at least interval.
    /// </summary>
    private float _lastTime;
    private bool _dead;

    protected virtual void Update()
    {
        if (cha!=null)
        {
            if (!cha.dead)
            {
                if (_active && isContinue)
                {
                    // With interval 1 and continueAmount 10, the character takes 10 points of
                    // continueAmountType damage each second, and property grows by
                    // continueProperty each time.
                    if (_lastTime + interval <= Time.time)
                    {
                        _lastTime = Time.time;
                        if (continueAmount > 0)
                        {
                            CharactorUtil.Hurt(new HurtData() { to = buffManager.charactor, point = continueAmount, hurtType = continueAmountType, fromType = HurtFromType.Buff });
                        }
                        property += continueProperty;
                        buffManager.charactor.property.RefreshFiled();
                    }
                }
            }
            else
            {
                // Stops RemoveSelf being called again on later frames before the destroy
                // completes.
                if (!_dead)
                {
                    RemoveSelf();
                }
            }
        }
        
    }

    /// <summary>
    /// 开始执行
    /// </summary>
    public virtual void StartExecute()
    {
        _startTime = Time.time;
        // Stopping by name first makes a repeated call restart the timer instead of running two
        // loops; Unity cannot start a coroutine on an inactive object, hence the fallback.
        if (gameObject.activeInHierarchy)
        {
            StopCoroutine("StartExecuteIEnumerator");
            StartCoroutine("StartExecuteIEnumerator");
        }
        else
        {
            autoActive = true;
        }
        
    }

    private IEnumerator StartExecuteIEnumerator()
    {
        _active = true;//设置为激活状态
        Enter();
        if (buffManager!=null)
        {
            buffManager.charactor.controlPriority = priority;
            buffManager.charactor.property.RefreshFiled();
        }
        // The time check comes before the wait, so the last Execute can run just past the end
        // time.
        while (_startTime + timeLength > Time.time)
        {
            yield return new WaitForEndOfFrame();
            Execute();
        }
        _active = false;//设置为非激活状态
        Exit();
        if (buffManager!=null)
        {
            buffManager.charactor.controlPriority = 0;
            buffManager.charactor.property.RefreshFiled();
        }

        // The base Exit already called RemoveSelf; its _dead guard turns this second call into a
        // no-op.
        if (destrotyAfterFinished)
        {
            RemoveSelf();
        }
    }

    /// <summary>
    /// 停止执行
    /// </summary>
    protected virtual void Stop()
    {
        // Ends the timer early and runs the same teardown the coroutine runs when time is up.
        StopCoroutine("StartExecuteIEnumerator");
        _active = false;//设置为非激活状态
        Exit();
        if (buffManager != null)
        {
            buffManager.charactor.controlPriority = 0;
            buffManager.charactor.property.RefreshFiled();
        }
        if (destrotyAfterFinished)
        {
            RemoveSelf();
        }
    }

    /// <summary>
    /// 开始执行
    /// </summary>
    protected virtual void Enter()
    {
        EnterMaterial();
    }

    /// <summary>
    /// 执行
    /// </summary>
    protected virtual void Execute()
    {
    }

    /// <summary>
    /// 结束
    /// </summary>
    protected virtual void Exit()
    {
        // Subclasses that keep the object alive for a delay after ending override Exit without
        // calling this.
        RemoveSelf(); 
    }

    public void ForceExit()
    {
        Exit();
    }

    protected void EnterMaterial()
    {
        if (buffManager!=null&&buffMaterial!=null)
        {
            EFXManager.instance.SwithMaterial(buffManager.charactor, buffMaterial, true);
            if (!continueMaterial)
            {
                // Restores the default sprite material after materialTime seconds; RemoveSelf
                // cancels this pending call.
                Invoke("ExitMaterial", materialTime);
            }
        }
    }

    protected void ExitMaterial()
    {
        if (buffManager != null && buffMaterial != null)
        {
            EFXManager.instance.SwitchMaterialToSpriteDefaultMaterial(buffManager.charactor);
        }
    }

    public virtual PropertyEntity GetPropertyAddition()
    {
        // Null rather than an empty entity when inactive, so callers must handle null.
        if (_active)
        {
            return property;
        }
        return null;
    }


    public virtual void WrapHurtData(HurtData hurtData)
    {
        // Needs buffManager; the HurtData is filled in place for the caller to pass on, as
        // ItemSingleCureBuff does.
        hurtData.to = buffManager.charactor;
        hurtData.fromType = HurtFromType.Buff;
        hurtData.point = amount;
        hurtData.showBloodEXF = false;
    }


    public float startTime
    {
        get
        {
            return _startTime;
        }
    }

    public float leftTime
    {
        get
        {
            // With _startTime 10, timeLength 5 and Time.time 12 this gives 3; from 15 on it gives
            // 0.
            if (_active)
            {
                if (_startTime+timeLength<Time.time)
                {
                    return 0;
                }
                
                return _startTime + timeLength -Time.time;
            }
            return 0;
        }
    }
    /// <summary>
    /// 显示buff提示
    /// </summary>
    public virtual void ShowBuffTip(bool show)
    {
        if (buffTip!=null)
        {
            buffTip.SetActive(show);
        }
    }

    public virtual void RemoveSelf()
    {
        // Keeps teardown to one run when Update, Exit and delayed Invoke calls all reach here.
        if (!_dead)
        {
            _dead = true;
            if (buffManager != null)
            {
                // Drops every pending Invoke on this component, including a scheduled
                // ExitMaterial, before restoring the material directly.
                CancelInvoke();
                ExitMaterial();
                buffManager.RemoveBuff(this);
            }
            // Destroy is deferred to the end of the frame, so code after a RemoveSelf call still
            // runs.
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// 在执行之前调用
    /// </summary>
    public virtual void DoPreBuff(BaseBuff preBuff)
    {
        
    }

    /// <summary>
    /// Null without a manager; Update checks it before ticking.
    /// </summary>
    public BaseCharactor cha
    {
        get
        {
            if (buffManager!=null)
            {
                return buffManager.charactor;
            }
            else
            {
                return null;
            }
            
        }
    }
}
