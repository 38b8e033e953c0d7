/*
 * Detail and upgrade panel for player skills. It holds the selected skill entity in currentPSkill
 * and shows its name, level, current and next level descriptions and the point totals. Adding a
 * point is checked against free points, max level and a total-star requirement. Removing one point
 * or resetting all points costs diamonds and runs only after the player confirms through
 * UIComfirmPanel. The add, minus and reset buttons call into the static instance, and each
 * successful change ends with RefreshPSkillInfo.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIPSkillPanel : MainUIWorkPanel
{

    public GameObject buyBtt;
    public string maxLevelTipKey;
    public string noPointTipKey;
    public string needMorePointTipKey;
    public string noDiamondTipKey;
    public string minusPointTipKey;
    public string resetPointTipKey;
    /// <summary>
    /// 重置一个技能点的花费
    /// </summary>
    [Tooltip("重置一个技能点的花费")]
    public int resetOnePointCost = 3;
    /// <summary>
    /// Placeholder replaced in the localized confirmation texts with the diamond cost.
    /// </summary>
    public string tipParam = "${param}";

    public MainUIPSkillPanelList pSkillList;
    /// <summary>
    /// 技能名称
    /// </summary>
    public Text skillName;
    public Text level;
    public Text skillDes;

    public PropertyRect currentLevelDes;
    /// <summary>
    /// 当前等级与下一等级描述之间的间隔
    /// </summary>
    [Tooltip("当前等级与下一等级描述之间的间隔")]
    public float currentAndNextLevelOffset = 15;
    public MainUIPSkillNextLevelPropertyRect nextLevelDes;

    public Text usedPoints;
    public Text totalPoints;

    /// <summary>
    /// Skill entity shown and edited by the panel; null clears the display. Assign it through
    /// currentPSkill so the buy button and texts follow.
    /// </summary>
    private PlayerSkillEntity _currentPSkill;


    #region 静态实例
    private static MainUIPSkillPanel _instance;
    public static MainUIPSkillPanel instance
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
        if (UIShow())
        {
            //从_allBtts获取第一个开启的技能并启动选中
            if (_currentPSkill == null)
            {
                // When the panel opens with nothing selected, the first button in list order whose
                // entity is unlocked is selected.
                for (int i = 0; i < pSkillList.allBtts.Count; i++)
                {
                    if (pSkillList.allBtts[i].skill != null && pSkillList.allBtts[i].skill.locked == false)
                    {
                        //开启按钮选中
                        pSkillList.allBtts[i].Select();
                        break;
                    }
                }
            }
        }
    }

    public override void Hide()
    {
        UIHide();
    }

    public override void Init()
    {
        // After the base initialization the skill list is rebuilt, which also adds missing skill
        // entities to the archive.
        base.Init();
        //初始化
        pSkillList.Init();
    }


    /// <summary>
    /// Confirmation callback for a full reset; when sure is false the player declined and nothing
    /// happens. The cost is used points times resetOnePointCost, so 5 used points at the default 3
    /// cost 15 diamonds; with enough diamonds they are deducted and every entity's level drops to
    /// 0.
    /// </summary>
    public void ResetSkillPoint(bool sure)
    {
        if(sure){
            if (GameManager.archive != null)
            {
                int usedPSkillPoints = GlobalUtil.GetUsedPSkillPoints();
                int needDiamond = usedPSkillPoints * resetOnePointCost;
                // The reset is all or nothing: with too few diamonds no level changes.
                if (needDiamond <= GameManager.archive.GetDiamond())
                {
                    GameManager.archive.AddDiamond(-needDiamond);
                    for (int i = 0; i < GameManager.archive.playerSkills.Count; i++)
                    {
                        if (GameManager.archive.playerSkills[i] != null)
                        {
                            GameManager.archive.playerSkills[i].level = 0;
                        }
                    }
                    RefreshPSkillInfo();
                }
                else
                {
                    FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noDiamondTipKey));
                }
            }
            // The tip is refreshed after any confirmed attempt, whether or not it succeeded.
            PSkillTip.instance.UpdateSkillPointTip();
        }
    }

    public bool ShowResetSurePanel(){
        int usedPSkillPoints = GlobalUtil.GetUsedPSkillPoints();
        // With no points spent it returns false and opens no dialog, so the reset button plays its
        // refusal sound.
        if(usedPSkillPoints > 0){
            int needDiamond = usedPSkillPoints*resetOnePointCost;
            string tip = LanguageUtil.GetUIValue(resetPointTipKey);
            // With 5 used points the dialog shows 15 in place of tipParam.
            string finalText = tip.Replace(tipParam,needDiamond+string.Empty);
            UIComfirmPanel.ShowMsg(finalText,ResetSkillPoint);

            return true;
        }

        return false;
    }

    #region 公共函数

    /// <summary>
    /// 增加技能点
    /// </summary>
    public bool AddSkillPoint()
    {
        // Checks run in order and the first failure shows its tip and returns false: no free
        // points, already at max level, then too few total stars for the next level. A missing
        // archive or selection returns false without a tip.
        if (GameManager.archive != null && _currentPSkill != null)
        {
            //首先检查技能点是否充足
            if (GameManager.GetRestPSkillPoint() <= 0)
            {
                //技能点不充足，则提示用户省略
                Debug.Log("剩余技能点数为0");
                FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noPointTipKey));
                return false;
            }

            ABasePlayerSkill abps = PlayerSkillResourceManager.GetSkill(_currentPSkill.skillName);
            //其次检查技能是否已经满级
            if (_currentPSkill.level >= abps.GetMaxLevel())
            {
                Debug.Log("技能" + _currentPSkill.skillName + "已达到最高等级");
                FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(maxLevelTipKey));
                return false;
            }
            // The requirement is for the level being reached, so a level 2 skill is checked
            // against NeedTotalStars(3) and compared with the player's total points, not the free
            // ones.
            int needTotalSkillPoint = abps.NeedTotalStars(_currentPSkill.level + 1);
            //再次根据技能需求，检查玩家总的技能点是否足够
            if (needTotalSkillPoint > GlobalUtil.GetTotalPSkillPoints())
            {
                Debug.Log("技能" + _currentPSkill.skillName + "升到" + (_currentPSkill.level + 1) + "级需要玩家总星星数达到" + needTotalSkillPoint);
                FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(needMorePointTipKey));
                return false;
            }
            _currentPSkill.level++;
            RefreshPSkillInfo();
            PSkillTip.instance.UpdateSkillPointTip();
            return true;

        }
        return false;
    }


    /// <summary>
    /// 减少技能点
    /// </summary>
    public void ReduceSkillPoint(bool sure)
    {
        // Confirmation callback for removing one point from the current skill. Each confirmed
        // removal costs resetOnePointCost diamonds, and the level goes down only when the player
        // has at least that many.
        if(sure && GameManager.archive != null && _currentPSkill!=null){
            
            //检查技能是否已经是最低等级
            if (_currentPSkill.level == 0)
            {
                Debug.Log("技能" + _currentPSkill.skillName + "已达是最低等级");
            }else{
                //减少点数需要消费钻石
                if(GameManager.archive.GetDiamond() >=resetOnePointCost ){
                    //直接在这里进行扣除操作
                    GameManager.archive.AddDiamond(-resetOnePointCost);
                    _currentPSkill.level--;
                    RefreshPSkillInfo();
                }else{
                    FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noDiamondTipKey));
                }
            }
            PSkillTip.instance.UpdateSkillPointTip();
        }
    }

    /// <summary>
    /// Only checks that a skill is selected and above level 0; diamonds are checked later, in
    /// ReduceSkillPoint after confirmation.
    /// </summary>
    public bool CanReduceSkillPoint(){
        if (GameManager.archive != null && _currentPSkill != null)
        {

            //检查技能是否已经是最低等级
            if (_currentPSkill.level == 0)
            {
                Debug.Log("技能" + _currentPSkill.skillName + "已达是最低等级");
                return false;
            }
            return true;
        }
        return false;
    }

    public void ShowMinusSurePanel(){
        string msg = LanguageUtil.GetUIValue(minusPointTipKey);
        string finalMsg = msg.Replace(tipParam,resetOnePointCost+string.Empty);
        // The dialog passes the player's choice to ReduceSkillPoint as its bool.
        UIComfirmPanel.ShowMsg(finalMsg,ReduceSkillPoint);
    }

    /// <summary>
    /// Redraws the texts and description blocks for the current skill, plus the point totals. The
    /// current-level block appears only above level 0. The next-level block appears while the level
    /// is below a positive max level and shows the requirement for the following level.
    /// </summary>
    public void RefreshPSkillInfo()
    {
        if (_currentPSkill != null)
        {
            ABasePlayerSkill abps = PlayerSkillResourceManager.GetSkill(_currentPSkill.skillName);
            skillName.text = abps.GetAlias();
            skillDes.text = abps.GetDescription();
            level.text = _currentPSkill.level + string.Empty;
            
            if (_currentPSkill.level > 0)
            {
                currentLevelDes.gameObject.SetActive(true);
                currentLevelDes.SetProperty(TextParser.Parse(abps, abps.GetCurrentLeveLDescription(), _currentPSkill.level, true));
            }else{
                currentLevelDes.gameObject.SetActive(false);
            }

            if (_currentPSkill.level < abps.GetMaxLevel() && abps.GetMaxLevel() > 0)
            {
                nextLevelDes.gameObject.SetActive(true);
                //本来level==0的情况下，只需要显示该技能的初级说明就可以的，在下面的函数中自动判断
                if (_currentPSkill.level == 0)
                {
                    // At level 0 the current-level description is parsed at level 1 and paired
                    // with NeedTotalStars(1), so an unlearned skill previews its first level.
                    nextLevelDes.Set(TextParser.Parse(abps, abps.GetCurrentLeveLDescription(), 1 , true), abps.NeedTotalStars(1));
                }
                else
                {
                    nextLevelDes.Set(TextParser.Parse(abps, abps.GetNextLevelDescription(), _currentPSkill.level + 1,true), abps.NeedTotalStars(_currentPSkill.level + 1));
                }

                //说明描述与 升级描述的位置

                //刷新当前显示面板的位置状况
                if (_currentPSkill.level == 0)
                {
                    // At level 0 the current-level block is hidden, so the next-level block is
                    // aligned under the skill description instead.
                    UIUtil.UpAndDownAlign(skillDes, nextLevelDes);
                }
                else
                {
                    UIUtil.UpAndDownAlign(currentLevelDes, nextLevelDes, currentAndNextLevelOffset);
                }
            }
            else
            {
                nextLevelDes.gameObject.SetActive(false);
            }
        }
        else
        {
            level.text = string.Empty;
            skillName.text = string.Empty;
            skillDes.text = string.Empty;
            currentLevelDes.gameObject.SetActive(false);
            nextLevelDes.gameObject.SetActive(false);
        }

        // Point totals update even when no skill is selected.
        if (GameManager.archive != null)
        {
            //更新总点数与已用点数
            int usedPSkillPoints = GlobalUtil.GetUsedPSkillPoints();
            int totalPSkillPoints = GlobalUtil.GetTotalPSkillPoints();
            usedPoints.text = usedPSkillPoints + string.Empty;
            totalPoints.text = totalPSkillPoints + string.Empty;
        }

        
    }

    /// <summary>
    /// Setting the skill shows the buy button only for a locked entity and redraws the panel.
    /// </summary>
    public PlayerSkillEntity currentPSkill
    {
        get { return _currentPSkill; }
        set
        {
            _currentPSkill = value;
            if(_currentPSkill!=null && _currentPSkill.locked){
				//可以购买
				buyBtt.SetActive(true);
			}else{
				buyBtt.SetActive(false);
			}
            RefreshPSkillInfo();
        }
    }

    /// <summary>
    /// 购买当前技能
    /// </summary>
    public void BuyCurrentPSkill()
    {
        // Buying goes through the static currentBtt rather than _currentPSkill, and does nothing
        // when no button is current.
        if(MainUIPSkillShowBtt.currentBtt !=null){
            MainUIPSkillShowBtt.currentBtt.Buy();
        }
        
    }
    #endregion
}
