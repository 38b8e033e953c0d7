/*
 * Drives the scripted battle tutorial as a state machine. It moves the first hero in, then runs
 * two movement targets, then the first enemy, a second hero and wave, a first player-skill prompt
 * and a third wave. After that come the boss, an item pickup and the win. Each step is started by
 * an arrival callback, a move-target hit or a timed Invoke. Update polls deaths for the current
 * status, and it also routes mouse clicks to item pickup, hero control or skill casting. The
 * private flags control which kinds of input are live at each stage.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleIntroManager : MonoBehaviour {
	/// <summary>
	/// Update only acts on FirstHeroBattle, SecondBattle, ThirdBattle, BossBattle and BossDead; the
	/// other values mark waits for a move, a tip or an Invoke. None is set between waves so the
	/// death checks stop firing during the delay.
	/// </summary>
	public enum IntroStepStatus{
		None,
		FirstHeroReady,
		FirstHeroFinishReady,
		FirstHeroBattle,
		SecondHeroReady,
		SecondBattle,
		ThirdBattle,
		BossBattle,
		BossDead,
		Finish,
	}

	public BaseCharactor firstHero;
	public Transform firstHeroReadyPoint;

	public BaseCharactor secondHero;
	public Transform secondHeroReadyPoint;

	public BaseCharactor firstEnimy;
	public Transform firstEnimyReadyPoint;

	public List<BaseCharactor> secondEnimies;
	public List<Transform> secondEnimiesReadyPoints;

	public List<BaseCharactor> thirdEnimies;
	public List<Transform> thirdEnimiesReadyPoints;

	public BaseCharactor boss;
	public Transform bossReadyPoint;
	public string bossSpeekTipKey;


	[Tooltip("使用的玩家技能")]
	public List<ABasePlayerSkill> pSkills = new List<ABasePlayerSkill>();
	[Tooltip("移动引导完成的目标1")]
	public BattleIntroMoveTarget moveTarget1;
	[Tooltip("移动引导完成的目标2")]
	public BattleIntroMoveTarget moveTarget2;

	[Tooltip("第一个玩家技能提示")]
	public BattleIntroTipFrame firstPskillTip;
	[Tooltip("第二个玩家技能提示")]
	public BattleIntroTipFrame secondPskillTip;
	[Tooltip("背包提示")]
	public GameObject bagTip;

	public LayerMask itemLayer;
	public string heroBeginMoveTipKey;
	public string heroFinishMoveTipKey;
	public string towHeroBattleTipKey;
	public string firstPSkillSpellTipKey;
	public string secondPSkillSpellTipKey;
	public string itemTipKey;
	public IntroStepStatus status = IntroStepStatus.None;

	/// <summary>
	/// Input gates set by the steps: hero control, tap-to-cast for skills that need a point, item
	/// clicking after the boss dies, a win already scheduled, and an item clicked.
	/// </summary>
	bool _heroControllable;
	bool _waitForSpellPSkill;
	bool _bagTipShow;
	bool _checkItem;
	bool _waitForWin;
	bool _hasGetItem;

	void Start ()
	{
		// The tutorial skills take the first hero's camp so their effects belong to the player
		// side.
		for( int i=0; i<pSkills.Count; ++i ){
			pSkills[i].camp = firstHero.camp;
		}
		FirstHeroReady();
		HeroController.instance.autoPlay = false;
	}
    /// <summary>
    /// Clicks that land on any of these UI objects are ignored by Update, so pressing a button does
    /// not also move the hero or cast a skill.
    /// </summary>
    public List<GameObject> uiObjects;
    bool OptUI()
    {
        return UITools.IsPointOverGameObjects(uiObjects, false);
    }
	
	// Update is called once per frame
	void Update ()
    {
		if( Input.GetMouseButtonDown(0) && !UITools.IsPointOverGameObjects(uiObjects, false) ){
	
			// When item clicking is enabled and DoItem hits an item, the click is used up and does
			// not reach hero control or skill casting.
			if( !_checkItem || !DoItem() ){
				if( _heroControllable ){
					HeroController.instance.DoUpdate();
				}
	
				if( _waitForSpellPSkill ){
					if( BattleIntroUIRoot.instance.pskillList.currentPSkillBtt != null
						&& BattleIntroUIRoot.instance.pskillList.currentPSkillBtt.pSkill != null 
						&& BattleIntroUIRoot.instance.pskillList.currentPSkillBtt.pSkill.needPoint ){
						// Skills that need a point are cast at the clicked world position. The
						// first skill tip is then hidden, and its pending delayed show is
						// cancelled so it does not reappear.
						BattleIntroUIRoot.instance.pskillList.currentPSkillBtt.pSkill.skillPoint = Camera.main.ScreenToWorldPoint( Input.mousePosition );
						BattleIntroUIRoot.instance.pskillList.currentPSkillBtt.pSkill.Active();
						firstPskillTip.Hide();
						CancelInvoke("ShowFirstPSkillTip");
					}
				}
			}
		}
	    
	    // Losing the first hero at any stage before Finish ends the tutorial. Failed sets Finish,
	    // so this runs only once.
	    if( status!=IntroStepStatus.Finish ){
			if( firstHero == null || firstHero.dead ){
				Failed();
				GameManager.instance.StopGame();
			}
		}
	    
		switch(status){
		case IntroStepStatus.FirstHeroBattle:
			WaitFirstEnimyDie();
			break;
		case IntroStepStatus.SecondBattle:
			WaitSecondEnimiesDie();
			break;
		case IntroStepStatus.ThirdBattle:
			WaitThirdEnimiesDie();
			break;
		case IntroStepStatus.BossBattle:
			WaitBossDie();
			break;
		case IntroStepStatus.BossDead:
			// The win is scheduled one second after the item is clicked. _waitForWin keeps later
			// frames from scheduling it again.
			if( _hasGetItem  && !_waitForWin){
				_waitForWin = true;
				Invoke("Win", 1);
			}

			break;
		}
		
	}

	void WaitFirstEnimyDie()
	{
		if( firstHero.dead ){
			Failed();
		}else if( firstEnimy.dead ){
			SecondHeroReady();
		}
	}

	void WaitSecondEnimiesDie()
	{
		// Null entries count as dead, so an empty or all-null list ends the wave on the first
		// check.
		bool allDie = true;
		for( int i=0;i<secondEnimies.Count; ++i ){
			if( secondEnimies[i]!=null && !secondEnimies[i].dead ){
				allDie = false;
				break;
			}
		}
		// Status goes to None at once so this check stops while the two-second Invoke is pending.
		if( allDie ){
			status = IntroStepStatus.None;
			Invoke("ShowFirstSpellPSkillTip", 2);
		}
	}

	void WaitThirdEnimiesDie()
	{
		bool allDie = true;
		for( int i=0;i<thirdEnimies.Count; ++i ){
			if( thirdEnimies[i]!=null && !thirdEnimies[i].dead ){
				allDie = false;
				break;
			}
		}
		if( allDie ){
			status = IntroStepStatus.None;
			Invoke("BossReady", 1);
		}
	}

	void WaitBossDie()
	{
		if( boss == null || boss.dead ){
			status = IntroStepStatus.BossDead;
			// BossDead is set at once so WaitBossDie is not called again. The item prompt and item
			// clicking start 1.5 seconds later.
			Invoke("BossDie", 1.5f);
		}
	}

	void BossDie()
	{
		_checkItem = true;
		firstHero.Speek(LanguageUtil.GetUIValue(itemTipKey), 4);
	}
	
	void FirstHeroReady()
	{
		status = IntroStepStatus.FirstHeroReady;
		firstHero.gameObject.SetActive(true);
		firstHero.ai.patrol = false;
		// The hero walks to its start point with patrol off. Arrival calls OnFirstHeroFinishReady,
		// which starts the movement tutorial.
		firstHero.behaviour.MoveWithEvent(firstHeroReadyPoint.position,  false, true, OnFirstHeroFinishReady);
	}

	void OnFirstHeroFinishReady( BaseCharactor cha ){
		Invoke("ShowFirstHeroBeginMoveTip", 0.5f);
	}

	void SecondHeroReady()
	{
		// Hero control is off while the second hero walks in. OnSecondHeroFinishReady gives it
		// back and shows both heroes in the bottom panel.
		_heroControllable = false;
        firstHero.Speek(LanguageUtil.GetUIValue(towHeroBattleTipKey), 5);
		status = IntroStepStatus.SecondHeroReady;
		secondHero.gameObject.SetActive(true);
		secondHero.ai.patrol = false;
		// forbidControl keeps the second hero from taking commands until it reaches its start
		// point.
		secondHero.forbidControl = true;
		secondHero.behaviour.MoveWithEvent(secondHeroReadyPoint.position,  false, true, OnSecondHeroFinishReady);
	}
	void OnSecondHeroFinishReady( BaseCharactor cha ){
		secondHero.forbidControl = false;
		_heroControllable = true;

		BattleIntroUIRoot.instance.heroList.Render( new List<BaseCharactor>{firstHero, secondHero} );
		BattleIntroUIRoot.instance.ShowHeroBottomPanel();
		SecondEnimiesReady();
	}
	

	void SecondEnimiesReady()
	{
        status = IntroStepStatus.SecondBattle;
		// secondEnimiesReadyPoints is indexed in step with secondEnimies and must have at least as
		// many entries.
		for( int i=0; i<secondEnimies.Count; ++i ){
			secondEnimies[i].gameObject.SetActive(true);
			// Enemies stay disabled while walking in. OnEnimyFinishReady enables each one on
			// arrival, so they do not fight on the way.
			secondEnimies[i].enableCharactor = false;
			secondEnimies[i].ai.patrol = false;
			secondEnimies[i].behaviour.MoveWithEvent(secondEnimiesReadyPoints[i].position, false, true, OnEnimyFinishReady);
		}
	}
	void ThirdEnimiesReady()
	{
        status = IntroStepStatus.ThirdBattle;
		for( int i=0; i<thirdEnimies.Count; ++i ){
			thirdEnimies[i].gameObject.SetActive(true);
			thirdEnimies[i].enableCharactor = false;
			thirdEnimies[i].ai.patrol = false;
			thirdEnimies[i].behaviour.MoveWithEvent(thirdEnimiesReadyPoints[i].position, false, true, OnEnimyFinishReady);
		}
	}

	void OnEnimyFinishReady( BaseCharactor cha){
		cha.enableCharactor = true;
	}

	void ShowFirstHeroBeginMoveTip()
	{
		_heroControllable = true;
		status = IntroStepStatus.FirstHeroFinishReady;
        firstHero.Speek(LanguageUtil.GetUIValue(heroBeginMoveTipKey), 0);
		moveTarget1.target = firstHero.transform;
		// The handler is added with += and never removed, so showing the same target again would
		// call it again.
		moveTarget1.OnHitEvent += OnFinishMoveGuid1;
		moveTarget1.Show();

	}

	void OnFinishMoveGuid1( BattleIntroMoveTarget moveTarget ){
		moveTarget2.target = firstHero.transform;
		moveTarget2.OnHitEvent += OnFinishMoveGuid2;
		moveTarget2.Show ();
	}

	void OnFinishMoveGuid2( BattleIntroMoveTarget moveTarget ){
			
        firstHero.Speek(LanguageUtil.GetUIValue(heroFinishMoveTipKey), 6);
		// The first enemy walks in while the hero speaks. The hero button panel appears 4.5
		// seconds later, and the battle status is set only when the enemy arrives.
		FirstEnimyReady();
		Invoke("ShowFirstHeroBtt", 4.5f);
	}

	void FirstEnimyReady()
	{
		firstEnimy.gameObject.SetActive(true);
		firstEnimy.enableCharactor = true;
		firstEnimy.ai.patrol = false;
		firstEnimy.behaviour.MoveWithEvent(firstEnimyReadyPoint.position, false, true, OnFirstEnimyFinishReady);
	}
	void ShowFirstHeroBtt(){
		BattleIntroUIRoot.instance.heroList.Render( new List<BaseCharactor>{firstHero} );
		BattleIntroUIRoot.instance.ShowHeroBottomPanel();
	}
	
	void OnFirstEnimyFinishReady( BaseCharactor cha ){
		// Game time starts only now, after the movement tutorial and the enemy's entry.
		GameManager.instance.BeginGame();
		status = IntroStepStatus.FirstHeroBattle;
	}

	void ShowFirstSpellPSkillTip()
	{
		// Timeline from here: at 0 s tap-to-cast is enabled and the hero speaks, at 3.5 s the
		// first skill button and tip appear, and at 5 s the third wave starts walking in.
		status = IntroStepStatus.ThirdBattle;
		_waitForSpellPSkill = true;
        firstHero.Speek(LanguageUtil.GetUIValue(firstPSkillSpellTipKey), 4);
		Invoke("ShowFirstPSkillTip", 3.5f);
		Invoke("ThirdEnimiesReady", 5);
	}

	void ShowFirstPSkillTip(){
		// Only the first skill is offered here. ShowSecondSpellPSkillTip renders the full list
		// later.
		BattleIntroUIRoot.instance.pskillList.Render( new List<ABasePlayerSkill>{pSkills[0]} );
		BattleIntroUIRoot.instance.ShowPSkillBottomPanel();
			
		firstPskillTip.Show(0);
		
	}
	
	void ShowSecondSpellPSkillTip()
	{
            BattleIntroUIRoot.instance.pskillList.Render(pSkills);
			BattleIntroUIRoot.instance.ShowPSkillBottomPanel();
			Invoke("ShowSecondPSkillTip", 0.5f);
	}

	void ShowSecondPSkillTip(){
		secondPskillTip.Show(4);
	}
	
	void BossReady()
	{
		status = IntroStepStatus.BossBattle;

        firstHero.Speek(LanguageUtil.GetUIValue(secondPSkillSpellTipKey), 4);
		Invoke("ShowSecondSpellPSkillTip", 3.5f);
		// The boss is activated 4.5 seconds after BossBattle is set, one second after the full
		// skill list appears.
		Invoke("DoBossReady", 4.5f);
	}

	void DoBossReady(){
		boss.gameObject.SetActive(true);
		boss.enableCharactor = false;
		boss.ai.patrol = false;
		boss.behaviour.MoveWithEvent(bossReadyPoint.position, false, true, OnBossFinishReady);
	}

	void OnBossFinishReady( BaseCharactor cha ){
		status = IntroStepStatus.BossBattle;
		cha.enableCharactor = true;
        cha.Speek(LanguageUtil.GetUIValue( bossSpeekTipKey ), 4);
	}
	
	bool DoItem(){
		// Casts a ray at the clicked world point on itemLayer only. It returns true whenever the
		// hit object has a BaseItem, so the click is consumed even when the bag is full.
		if( Input.GetMouseButtonDown(0) ){
			Collider2D itemCollider = Physics2D.OverlapPoint( Camera.main.ScreenToWorldPoint(Input.mousePosition), itemLayer );
			
			if( itemCollider != null ){
				BaseItem bItem = itemCollider.GetComponent<BaseItem>();
				if( bItem != null ){
					
					ItemEntity entity = new ItemEntity( bItem );
					// The flag is set before the bag add, so clicking an item counts toward the
					// win whether or not AddItem succeeds. The object is destroyed only on
					// success.
					_hasGetItem = true;
					if( GameManager.archive.bag.AddItem( entity ) ){
						Destroy( bItem.gameObject );
						BattleIntroUIRoot.instance.bagPanel.UpdateCurrentPage();
					}else{
                        FrameTip.instance.ShowMsg("背包已满!", FrameTipIcon.Embarrassed);
					}
					return true;
				}
			}
		}
		return false;
	}
	
	public void ShowBagTip(){
		BattleIntroUIRoot.instance.ShowBagBottomPanel();
		bagTip.SetActive(true);

	}

	public void Failed(){
		// CancelInvoke stops every pending tutorial step, so no delayed spawn or tip runs after
		// the result.
		CancelInvoke();
		status = IntroStepStatus.Finish;
		BattleIntroUIRoot.instance.Failed();
		_heroControllable = false;
		
		// Clears any selected skill button through the list setter, which removes its highlight.
		if( BattleIntroUIRoot.instance.pskillList.currentPSkillBtt != null ){
			BattleIntroUIRoot.instance.pskillList.currentPSkillBtt.CancelSelect();
			BattleIntroUIRoot.instance.pskillList.currentPSkillBtt = null;
		}
	}
	
	public void Win(){
		CancelInvoke();
		status = IntroStepStatus.Finish;
		BattleIntroUIRoot.instance.Win();
		_heroControllable = false;
		
		if( BattleIntroUIRoot.instance.pskillList.currentPSkillBtt != null ){
			BattleIntroUIRoot.instance.pskillList.currentPSkillBtt.CancelSelect();
			BattleIntroUIRoot.instance.pskillList.currentPSkillBtt = null;
		}
	}
	
	public void HideWinPanel(){
		// Hero control is given back after the win panel closes; status stays Finish, so no
		// tutorial step runs again.
		_heroControllable = true;
		BattleIntroUIRoot.instance.winPanel.Hide();
	}
}
