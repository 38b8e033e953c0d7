/*
 * Runs the first-time main UI tutorial as a three-step state machine (hero, then player skill,
 * then map), checked every frame in Update. Each step keeps one bottom button visible and points
 * an arrow at it until its panel opens. It then points arrows inside the panel at the next action.
 * Progress lives in the archive's guid flags, so Start resumes at the first unfinished step, and
 * steps only move forward. The whole object is switched off if the tutorial was finished or debug
 * mode is on.
 */
using UnityEngine;

public class MainUIGuid : MonoBehaviour
{
    /// <summary>
    /// The order of these members is also the order of the steps.
    /// </summary>
    enum GuidStatus{
        Hero,PSkill,Map
    }

    public MainUIBottomPanel bottomPanel;

    /// <summary>
    /// These indexes go to bottomPanel.OnlyShowBtt and choose the one visible bottom button for
    /// each step.
    /// </summary>
    public int heroManagerBttIndex = 2;

    public int pskillBttIndex = 3;

    public int mapBttIndex = 0;

    public GameObject bottomHeroBttArrow;

    public GameObject bottomMapBttArrow;

    public GameObject bottomPSkillBttArrow;

    public GameObject itemArrow;

    public GameObject skillBttArrow;

    public GameObject itemBttArrow;

    public GameObject skillAddArrow;

    public GameObject levelArrow;

    public GameObject nextBttArrow;

    public GameObject mapLeftMenuArrow;

    public GameObject selectHeroArrow;

    public GameObject selectPSkillArrow;

    public GameObject normalMapPanel;

    public MainUIMissionPanel missionPanel;

    public GameObject pskillAddBttArrow;

    /// <summary>
    /// Starting items; if the bag holds none of them, the item step is skipped.
    /// </summary>
    public string[] initItemNames;

    public string firstLevelName = "m1_level_1";

    private GuidStatus status;

    // Use this for initialization
    void Start()
    {
        if(GameManager.archive.otherData.finishUIGuid || MainUIRoot.instance.debug){
            gameObject.SetActive(false);
        }
        else{
            bottomPanel.gameObject.SetActive(true);
            // The hero step covers both the item flag and the skill flag, so either one being
            // unset resumes here.
            if(!GameManager.archive.otherData.guid.item || !GameManager.archive.otherData.guid.skill){
                status = GuidStatus.Hero;
            }
            else if(!GameManager.archive.otherData.guid.pskill){
                status = GuidStatus.PSkill;
            }
            else{
                status = GuidStatus.Map;
            }
        }
    }
    
    // Update is called once per frame
    void Update()
    {
        switch(status){
            case GuidStatus.Hero:
                DoHero();
                break;
            case GuidStatus.PSkill:
                DoPSkill();
                break;
            case GuidStatus.Map:
                DoMap();
                break;
        }
    }

    void DoHero(){
        bottomPSkillBttArrow.SetActive(false);
        bottomMapBttArrow.SetActive(false);
        bottomPanel.OnlyShowBtt(heroManagerBttIndex);
        if(MainUIHeroPanel.instance !=null && MainUIHeroPanel.instance.isShow){
            bottomHeroBttArrow.SetActive(false);
            if(MainUIHeroPanel.instance.equipmentPanel.isShow){
                itemBttArrow.SetActive(false);
                skillAddArrow.SetActive(false);
                //判断物品是否已领取
                bool isInitedHero = false;
                // Any one of the starting items in the bag counts, since the flag is only ever set
                // to true inside the loop.
                for(int i=0;i<initItemNames.Length;i++){
                    if(GameManager.archive.bag.GetItemByName(initItemNames[i])!=null){
                        isInitedHero = true;
                    }
                }

                if(!isInitedHero){
                    GameManager.archive.otherData.guid.item = true;//物品都没有，直接过
                }

                if(!GameManager.archive.otherData.guid.item){
                    skillBttArrow.SetActive(false);
                    itemArrow.SetActive(true);

                    // The item step completes as soon as the current hero has any equipped item in
                    // a non-null slot.
                    for(int i=0; i<MainUIHeroPanel.instance.currentHero.items.Count; i++){
                        if(MainUIHeroPanel.instance.currentHero.items[i]!=null){
                            GameManager.archive.otherData.guid.item = true;
                        }
                    }
                }
                else if(!GameManager.archive.otherData.guid.skill){
                    itemArrow.SetActive(false);
                    skillBttArrow.SetActive(true);
                }
                else{
                    skillBttArrow.SetActive(false);
                }
            }
            else{
                itemArrow.SetActive(false);
                skillBttArrow.SetActive(false);
                
                if(!GameManager.archive.otherData.guid.skill){
                    itemBttArrow.SetActive(false);
                    // The skill step completes once the current hero has no unspent skill points.
                    // For example, 2 points left keeps the add arrow, while 0 sets the flag.
                    if(CharactorUtil.CalculateRestSkillPoint(MainUIHeroPanel.instance.currentHero)>0){
                        skillAddArrow.SetActive(true);
                    }
                    else{
                        skillAddArrow.SetActive(false);
                        GameManager.archive.otherData.guid.skill = true; 
                    }
                }
                else if(!GameManager.archive.otherData.guid.item){
                    itemBttArrow.SetActive(true);
                    skillAddArrow.SetActive(false);
                }
                else{
                    itemBttArrow.SetActive(false);
                }
            }

            // Checked after both sub-panel branches, so the step can end in the same frame its
            // last flag is set. It then clears every hero arrow and moves on.
            if(GameManager.archive.otherData.guid.item && GameManager.archive.otherData.guid.skill){
                itemArrow.SetActive(false);
                itemBttArrow.SetActive(false);
                skillBttArrow.SetActive(false);
                skillAddArrow.SetActive(false);
                bottomHeroBttArrow.SetActive(false);
                if(!GameManager.archive.otherData.guid.pskill){
                    status = GuidStatus.PSkill;
                }
                else{
                    status = GuidStatus.Map;
                }
            }
        }
        else{
            HideAllHeroArrow();
            bottomHeroBttArrow.SetActive(true);
        }
    }

     void DoPSkill(){
        bottomMapBttArrow.SetActive(false);
        bottomHeroBttArrow.SetActive(false);
        bottomPanel.OnlyShowBtt(pskillBttIndex);
        if(MainUIPSkillPanel.instance !=null && MainUIPSkillPanel.instance.isShow){
            bottomPSkillBttArrow.SetActive(false);
            // The step ends once no player skill points remain, which also switches to the map
            // step.
            if(GlobalUtil.GetRestPSkillPoints()>0){
                pskillAddBttArrow.SetActive(true);
            }
            else{
                pskillAddBttArrow.SetActive(false);
                GameManager.archive.otherData.guid.pskill = true;
                status = GuidStatus.Map;
            }
        }
        else{
            pskillAddBttArrow.SetActive(false);
            bottomPSkillBttArrow.SetActive(true);
        }
    }

    /// <summary>
    /// DoMap sets no archive flag and changes no status, so the map arrows keep updating for as
    /// long as this object stays active.
    /// </summary>
    void DoMap(){

        bottomPSkillBttArrow.SetActive(false);
        bottomHeroBttArrow.SetActive(false);
        bottomPanel.OnlyShowBtt(mapBttIndex);
        if(MainUIMapPanel.instance!=null && MainUIMapPanel.instance.isShow){
            bottomMapBttArrow.SetActive(false);
            // Arrows advance with the panels: the left menu first, then a level, then the mission
            // panel's hero and skill selection, then the next button.
            if(normalMapPanel.activeInHierarchy){
                mapLeftMenuArrow.SetActive(false);
                if(missionPanel.gameObject.activeInHierarchy){
                    levelArrow.SetActive(false);
                    if(missionPanel.isInSelectHeroPanel){
                        // Three remembered heroes, or two remembered skills in the branch below,
                        // are enough to move the arrow to the next button.
                        if(GameManager.archive.lastHeros.Count>=3){
                            selectHeroArrow.SetActive(false);
                            selectPSkillArrow.SetActive(false);
                            nextBttArrow.SetActive(true);
                        }
                        else{
                            selectHeroArrow.SetActive(true);
                            selectPSkillArrow.SetActive(false);
                            nextBttArrow.SetActive(false);
                        }
                    }
                    else if(missionPanel.isInSelectPSkillPanel){
                        if(GameManager.archive.lastPSkills.Count>=2){
                            selectHeroArrow.SetActive(false);
                            selectPSkillArrow.SetActive(false);
                            nextBttArrow.SetActive(true);
                        }
                        else{
                            selectHeroArrow.SetActive(false);
                            selectPSkillArrow.SetActive(true);
                            nextBttArrow.SetActive(false);
                        }
                    }
                    else{
                        selectHeroArrow.SetActive(false);
                        selectPSkillArrow.SetActive(false);
                        nextBttArrow.SetActive(true);
                    }
                }
                else{
                    nextBttArrow.SetActive(false);
                    levelArrow.SetActive(true);
                }
            }
            else{
                nextBttArrow.SetActive(false);
                levelArrow.SetActive(false);
                mapLeftMenuArrow.SetActive(true);
            }
        }
        else{
            HideAllMapArrow();
            bottomMapBttArrow.SetActive(true);
        }
    }

    void HideAllHeroArrow(){
        itemArrow.SetActive(false);
        itemBttArrow.SetActive(false);
        skillBttArrow.SetActive(false);
        skillAddArrow.SetActive(false);
    }

    void HideAllPskillArow(){
        pskillAddBttArrow.SetActive(false);
    }

    void HideAllMapArrow(){
        levelArrow.SetActive(false);
        mapLeftMenuArrow.SetActive(false);
        nextBttArrow.SetActive(false);
        selectHeroArrow.SetActive(false);
        selectPSkillArrow.SetActive(false);
    }

}
