/*
 * Coordinates the mission skill selection screen: the full grid and a fixed row of selected slots,
 * both rendered from the archive's lastPSkills list of skill names. Clicks from either kind of
 * button come here, update lastPSkills, and re-render whichever lists changed.
 */
using UnityEngine;

public class MainUIMissionPSkillPanel : MainUIWorkPanel {

   
    public MainUIMissionPSkillAllList pskillAllList;
    public MainUIMissionSelectedPSkillList selectedPSkillList;

    
    #region 静态实例
    private static MainUIMissionPSkillPanel _instance;
    public static MainUIMissionPSkillPanel instance
    {
        get { return _instance; }
    }
    void Awake()
    {
        _instance = this;
    }
    #endregion

    public override void Show()
    {
        gameObject.SetActive(true);
        pskillAllList.Render();
        selectedPSkillList.Render();
    }

    public override void Hide()
    {
        gameObject.SetActive(false);
    }

    public override void Init()
    {
        
    }

    public void OnPSkillBttClick(MainUIMissionPSkillBtt btt)
    {
        //修改内存中的数据
        if (GameManager.archive.lastPSkills.Contains(btt.pskill.skillName))
        {
            //取消选中
            btt.SelectShow(false);
            GameManager.archive.lastPSkills.Remove(btt.pskill.skillName);
        }
        else
        {
            //选中
            btt.SelectShow(true);
            // Adding past the slot count drops the oldest choice: with 3 slots and [A, B, C],
            // selecting D gives [A, B, C, D] and then [B, C, D], and the grid is rebuilt so A
            // loses its border.
            GameManager.archive.lastPSkills.Add(btt.pskill.skillName);
            //如果选中的数量超过了已有的数量，那么把第一个也抹掉
            if (GameManager.archive.lastPSkills.Count > selectedPSkillList.selectedPSkillBtts.Length)
            {
                GameManager.archive.lastPSkills.RemoveAt(0);
                pskillAllList.Render();
            }
            
        }

        //重新刷新PSkillList
        selectedPSkillList.Render();
    }

    public void OnSelectedPSkillBttClick(MainUIMissionSelectedPSkillBtt btt)
    {
        if (btt.pskill != null)
        {
            // Empty slots carry no skill, so clicking one only re-renders.
            GameManager.archive.lastPSkills.Remove(btt.pskill.skillName);
        }
        
        selectedPSkillList.Render();
        // The grid re-renders too so the removed skill's border is cleared.
        pskillAllList.Render();
    }
}
