/*
 * Gives game scripts an id-based entry in the GameScriptManager singleton: RegisterScript adds
 * this script, optionally after setting a custom id, and OnDestroy removes it; both skip when no
 * manager exists.
 */
using UnityEngine;
using Syrivel.Utils;
/**
 *
 *  @brief  脚本基础类
 * 
 */
public class BaseScript : MonoBehaviour
{
    [ReadOnly]
    public string id;

    protected virtual void OnDestroy()
    {
        if (GameScriptManager.instance != null)
        {
            GameScriptManager.instance.UnRegister(this);
        }
    }

    public void RegisterScript()
    {
        if (GameScriptManager.instance != null)
        {
            GameScriptManager.instance.Register(this);
        }
    }

    public void RegisterScript(string customId)
    {
        id = customId;
        RegisterScript();
    }
}
