using UnityEngine;

/// <summary>
/// With autoPlay off, DoUpdate must be called manually by an owner. The enable flag is not checked
/// here.
/// </summary>
public class BaseController : MonoBehaviour
{
    /// <summary>
    /// 自动执行Update的开关(相对于手动执行DoUpdate)
    /// </summary>
    public bool autoPlay;
    public bool enable = true;
    /// <summary>
    /// 自动执行
    /// 一般组织成
    /// if(enable){
    ///     DoUpdate()
    /// }
    /// </summary>
    virtual protected void Update()
    {
        if (autoPlay)
        {
            DoUpdate();
        }
    }

    public virtual void DoUpdate()
    {

    }
}
