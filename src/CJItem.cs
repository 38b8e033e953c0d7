/*
 * Base achievement component that is polled every frame while an archive exists and the mode is
 * not WWWBattle. It fetches its saved entry by cjName and runs the subclass's DoCheck until that
 * passes. It then marks the entry finished and unreceived, raises the archive's newCJ flag and
 * passes itself to CJManager. Subclasses override DoCheck and the progress properties; the base
 * versions never complete and report no progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class CJItem : MonoBehaviour
{
    public string cjName;
    /// <summary>
    /// 称号
    /// </summary>
    public string alias;
    public int diamond;
    /// <summary>
    /// 描述
    /// </summary>
    public string des;
    public Sprite icon;

    protected BaseCJEntity cjEntity;

    protected virtual void Update()
    {
        if (GameManager.archive != null && GameManager.gameMode != GameMode.WWWBattle)
        {
            if (cjEntity == null)
            {
                cjEntity = GameManager.archive.cj.GetCJ(cjName);
            }
            if (!cjEntity.finish)
            {
                if (DoCheck())
                {
                    Debug.Log("完成：" + cjEntity.cjName);
                    cjEntity.finish = true;
                    cjEntity.receive = false;
                    GameManager.archive.cj.newCJ = true;
                    CJManager.instance.FinishCJ(this);
                }
            }
            else
            {
                // Once the entry is finished the component disables itself, which stops further
                // Update calls.
                this.enabled = false;
            }
        }
    }

    protected virtual bool DoCheck()
    {
        return false;
    }

    public string GetShowAlias()
    {
        return LanguageUtil.GetCJValue(cjName + ".alias");
    }

    public string GetShowDes()
    {
        return LanguageUtil.GetCJValue(cjName + ".des");
    }

    public virtual int finishCount
    {
        get {return 0;}
    }

    public virtual int totalCount
    {
        get { return 1; }
    }

    public virtual bool hasProgress
    {
        get {
            return false;
        }
    }
}
