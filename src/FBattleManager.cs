/*
 * Runs one battle scene from setup to result. Ready spawns heroes and player skills, and a pet one
 * second later. It then either walks the heroes to their ready points or plays the opening
 * cutscene first, depending on playBeginCos and heroReadyType. Battle starts the waves once every
 * hero has reported arriving or the cutscene has finished. Win and Fail, called by the wave
 * manager and by the all-dead check in Update, play the closing cutscene if configured, then stop
 * the game, pay out rewards on a win and show the result panel. Update routes input by state: UI
 * first, then a pending player skill, then item pickup, otherwise hero control.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FBattleManager : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake so the wave manager and other components can reach this manager
	/// statically.
	/// </summary>
	public static FBattleManager instance;

	/// <summary>
	/// Raised in DoEndCosePlayFinish after FinishMap has granted rewards and before the win panel
	/// is shown.
	/// </summary>
	public Action OnWinEvent;
	/// <summary>
	/// Raised at the very start of Battle, before the UI renders and the waves begin.
	/// </summary>
	public Action OnBeginEvent;

	public FBattleState state;

	[NonSerialized]
	public FUIRoot uiRoot;

	public HeroController heroController;
	public LayerMask itemLayer;

	public FBattleWaveManager waveManager;

	public Transform[] heroBirthPostions = new Transform[5];
	public Transform[] heroReadyPostions = new Transform[5];

	/// <summary>
	/// Index-aligned with heroBirthPostions and heroReadyPostions. The all-dead check, the cutscene
	/// parser and the ready movement all read this list.
	/// </summary>
	public List<BaseCharactor> heros = new List<BaseCharactor>();
	[NonSerialized]
	public List<BaseCharactor> battleHeros = new List<BaseCharactor>();

	public CosPlayCommandParser cosPlayCommandParser;
	public bool playBeginCos = false;
	public bool playEndCos = false;

	/// <summary>
	/// Records which heroes have reached their ready point in the current HerosReady round. It is
	/// rebuilt each round so OnHeroFinishReady can tell when the last one arrives.
	/// </summary>
	Dictionary<BaseCharactor,bool> heroReadyMap = new Dictionary<BaseCharactor, bool>();

	public List<BaseItem> allDropItems{
		get{ return _allDropItems;}
	}

	private List<BaseItem> _allDropItems = new List<BaseItem>();

	[Tooltip("英雄出场方式，分为剧情开始前，结束后，自定义。自定义即在剧情中自定义出场的时间")]
	public FBattleHeroReadyType heroReadyType;

	[System.NonSerialized]
	public List<ABasePlayerSkill> pSkills = new List<ABasePlayerSkill>();

	/// <summary>
	/// Set when the opening cutscene is skipped, so the next all-ready event goes straight to
	/// Battle whatever heroReadyType is.
	/// </summary>
	bool _jumpBeginCos = false;

	public List<CosPlayCommand> beginCosPlayCommands = new List<CosPlayCommand>();

	public List<CosPlayCommand> endCosPlayCommands = new List<CosPlayCommand>();

	[Tooltip("开始角色扮演完成后延迟开始游戏的时间")]
	public float afterBeginCosPlayStayTime = 0.5f;

	[Tooltip("结束角色扮演完成后延迟开始游戏的时间")]
	public float afterEndCosPlayStayTime = 1f;

	public BaseCharactor currentHero;

	[NonSerialized]
	public FBattleResultType battleResult;

	/// <summary>
	/// Saved by EnterState and ReverseState. ReverseState only restores it before the battle has
	/// begun and before any result.
	/// </summary>
	private FBattleState preState;

	/// <summary>
	/// Filled by FinishMap with the section for the current difficulty. It stays null until a win
	/// is processed, or when no map data is found.
	/// </summary>
	private MapModeData _mapData = null;

	/// <summary>
	/// _gameWin is set by Win, and _gameFail only by a Fail that comes before any win. _isBegin is
	/// set by Battle. ReverseState and gameIsOver read all three.
	/// </summary>
	private bool _gameFail;
	private bool _gameWin;
	private bool _isBegin;

	public string bagFullTipKey = "bagIsFull";

	private ABasePet _pet;

	/// <summary>
	/// Highest wave index for which DoBack has already called BackBag. It starts at 0 but is raised
	/// to 4 on the first running frame.
	/// </summary>
	private int waveCount = 0;

	void Awake(){
		instance = this;
		ChaAI.InitNextAttackSNum ();
	}

	void OnHeroControllerSelectHero(BaseCharactor hero) {
		if (hero != currentHero) {
			uiRoot.heroList.SelectHero (hero);
		}
	}

	/// <summary>
	/// Runs after every Awake, so FUIRoot.instance and HeroController.instance are expected to
	/// exist here.
	/// </summary>
	void Start(){
		if (GameManager.archive != null) {
			GameManager.archive.EnterLevel (Application.loadedLevelName);
		}

		uiRoot = FUIRoot.instance;
		heroController = HeroController.instance;
		heroController.SetOnSelectHeroEvent (OnHeroControllerSelectHero);
		heroController.autoPlay = false;

		// A first wave that is a cutscene wave keeps the game paused, because Battle then neither
		// shows the UI nor unpauses.
		if (waveManager.firstWaveIsCos ()) {
			GameManager.instance.paused = true;
		} 

		Ready();
	}

	/// <summary>
	/// With AfterCosPlay the heroes still have to walk to their ready points, and OnHeroFinishReady
	/// starts the battle once they all arrive. For the other ready types Battle is invoked after
	/// afterBeginCosPlayStayTime seconds.
	/// </summary>
	void BeginCosPlayFinish(){
		JumpBtt.instance.Hide ();
		if (heroReadyType != FBattleHeroReadyType.AfterCosPlay) {
			Invoke ("Battle", afterBeginCosPlayStayTime);
		} else {
			HerosReady ();
		}
	}

	/// <summary>
	/// Invoke calls the method by its name string, so renaming DoEndCosePlayFinish would silently
	/// stop the result from showing.
	/// </summary>
	void EndCosPlayFinish(){
		Invoke ("DoEndCosePlayFinish", afterEndCosPlayStayTime);
	}

	/// <summary>
	/// On failure this shows the fail panel. Otherwise FinishMap grants rewards before OnWinEvent
	/// and the win panel, so listeners already see the updated archive and mapData. Entering
	/// ShowResult afterwards makes Update ignore all input.
	/// </summary>
	void DoEndCosePlayFinish(){

		GameManager.instance.StopGame ();

		if (BGMusic.instance != null) {
			BGMusic.instance.FadeOut ();
		}

		if (_gameFail) {
			uiRoot.Fail ();
			EFXManager.instance.GoToOff ();
		} else {
			FinishMap ();
			if (OnWinEvent != null) {
				OnWinEvent ();
			}

			uiRoot.Win();
		}

		FBattleManager.instance.EnterState (FBattleState.ShowResult);
		GameManager.instance.paused = false;
	}

	/// <summary>
	/// Picks the map's section for the current difficulty and grants rewards by case. A first clear
	/// gives full gold, diamonds and experience, plus any hero or player skill the map unlocks.
	/// Maps with isFB give full rewards on every clear. Other repeat clears give reduced rewards.
	/// Every clear of a named map is recorded in the archive, even when no section is found.
	/// </summary>
	void FinishMap(){
		if (GameManager.mapName != null) {
			MapTipEntity mapTipEntity =  MapsInfoConfig.GetMapTipEntity (GameManager.mapName);
			_mapData = null;
			if (mapTipEntity != null) {
				if (GameManager.mapMode == MapMode.Normal) {
					_mapData = mapTipEntity.normal;
				} else if (GameManager.mapMode == MapMode.Hard) {
					_mapData = mapTipEntity.hard;
				} else {
					_mapData = mapTipEntity.veteran;
				}
			}

			if (_mapData != null) {

				mapTipEntity.type = waveManager.type;

				// This must be read before the archive records the map as finished at the end of
				// this method; otherwise every clear would count as a repeat.
				_mapData.firstFinish = !GameManager.archive.HasFinishedMap(GameManager.mapName ,GameManager.mapMode);
				int battleExp = 0;
				if (_mapData.firstFinish) {
					GameManager.firstFinishMap = Application.loadedLevelName;
					GameManager.archive.AddGold (mapTipEntity.finishGold);
					GameManager.archive.AddDiamond (mapTipEntity.finishDiamond);
					battleExp = mapTipEntity.finishExp;
					if (_mapData.unLockHero != null && _mapData.unLockHero.Trim () != string.Empty) {
						BaseCharactor bcHero = HeroResourceManager.GetHero (_mapData.unLockHero);
						if (bcHero != null) {
							HeroEntity heroEntity = new HeroEntity(bcHero);
							heroEntity.level = _mapData.unLockInitLevel;
							heroEntity.locked = true;
							GameManager.archive.AddHero (heroEntity);
							GameManager.archive.tip.AddHero (heroEntity.heroName);
						}
					}

					if (_mapData.unlockPSkill != null && _mapData.unlockPSkill.Trim () != string.Empty) {
						PlayerSkillEntity pskillEntity = new PlayerSkillEntity ();
						if (pskillEntity != null) {
							pskillEntity.skillName = _mapData.unlockPSkill;
							pskillEntity.level = 0;
							pskillEntity.locked = true;
							GameManager.archive.AddPSkill (pskillEntity);
							GameManager.archive.tip.AddPSkill (pskillEntity.skillName);
						}
					}


				}else if (mapTipEntity.isFB) {
					GameManager.archive.AddGold (mapTipEntity.finishGold);
					GameManager.archive.AddDiamond (mapTipEntity.finishDiamond);
					battleExp = mapTipEntity.finishExp;
				}else {
					// Repeat clears get 20% gold and 10% experience, rounded up. For example,
					// finishGold 45 gives 9 and finishExp 25 gives 3.
					GameManager.archive.AddGold (Mathf.CeilToInt (mapTipEntity.finishGold * 0.2f));

					// If finishDiamond is above 30, a repeat clear adds no diamonds and sets the
					// archive's cheat flag instead. Otherwise it adds 20% rounded up.
					if (mapTipEntity.finishDiamond > 30) {
						GameManager.archive.otherData.cheat = true;
					}else{
						GameManager.archive.AddDiamond (Mathf.CeilToInt (mapTipEntity.finishDiamond * 0.2f));
					}

					battleExp = Mathf.CeilToInt (mapTipEntity.finishExp * 0.1f);
				}

				// Counts heroes that are present and not dead; only these share the experience.
				int deadHeroCount = 0;
				for (int i = 0; i < battleHeros.Count; i++) {
					if (battleHeros [i] != null && !battleHeros[i].dead) {
						deadHeroCount++;
					}
				}

				if (deadHeroCount > 0) {
					float fromPetRate = 0.0f;
					if (GameManager.archive != null) {
						fromPetRate = GameManager.archive.expPA / 100f;
					}
					// expPA is a percentage bonus. For example, battleExp 100 with expPA 20 gives
					// 120, and three survivors then get 40 each. Each share rounds down but is
					// never below 1.
					battleExp = (int)(battleExp * (1f + fromPetRate));
					int addExp = battleExp / deadHeroCount;
					addExp = addExp < 1 ? 1 : addExp;
					for (int j = 0; j < battleHeros.Count; j++) {
						if (battleHeros [j] != null && !battleHeros[j].dead) {
							battleHeros [j].property.AddExperience (addExp);
						}
					}
				}

			}
			GameManager.archive.FinishMap (GameManager.mapName ,GameManager.mapMode);
		}
	}

	/// <summary>
	/// Heroes must exist before HerosReady walks them. With an opening cutscene and BeforeCosPlay
	/// the heroes walk first and the cutscene starts when they arrive; with other ready types the
	/// cutscene plays first.
	/// </summary>
	public void Ready(){
		state = FBattleState.Ready;
		uiRoot.Hide ();
		Invoke ("InitPet", 1.0f);
		InitHeros ();
		InitPSkills ();
		if (playBeginCos) {
			if (heroReadyType == FBattleHeroReadyType.BeforeCosPlay) {
				HerosReady ();
			}else{
				BeginCosPlay ();
			}
		} else {
			HerosReady ();
		}

	}

	/// <summary>
	/// Dead heroes may speak in the opening cutscene but not in the closing one. The skip button
	/// stays visible until BeginCosPlayFinish or JumpBeginCosPlay hides it.
	/// </summary>
	void BeginCosPlay(){
		cosPlayCommandParser.deadHeroCanSpeak = true;
		cosPlayCommandParser.cList = beginCosPlayCommands;
		cosPlayCommandParser.heros = heros;
		cosPlayCommandParser.Parse (BeginCosPlayFinish);
		JumpBtt.instance.Show ();
	}

	/// <summary>
	/// Nothing happens while the parser is already running, so a repeated result call during the
	/// closing cutscene does not restart it. Without playEndCos the result follows after the usual
	/// delay.
	/// </summary>
	void EndCosPlay(){
		if (playEndCos) {
			if (!cosPlayCommandParser.isBegin) {
				cosPlayCommandParser.deadHeroCanSpeak = false;
				cosPlayCommandParser.cList = endCosPlayCommands;
				cosPlayCommandParser.heros = heros;
				cosPlayCommandParser.Parse (EndCosPlayFinish);
			}
		}else{
			EndCosPlayFinish ();
		}
	}

	/// <summary>
	/// Sets Running, which makes Update handle battle input and run the all-dead check, and starts
	/// the first wave. UI display and unpausing wait when the first wave is a cutscene.
	/// </summary>
	public void Battle(){
		if (OnBeginEvent != null) {
			OnBeginEvent ();
		}

		if (!waveManager.firstWaveIsCos ()) {
			uiRoot.Show ();
		}

		uiRoot.Render ();
		EnableHeros (true);
		GameManager.instance.BeginGame ();
		state = FBattleState.Running;
		if (!waveManager.firstWaveIsCos ()) {
			GameManager.instance.paused = false;
		}
		waveManager.Begin ();
		_isBegin = true;
	}

	/// <summary>
	/// Heroes that died during the cutscene are revived before the parser stops. _jumpBeginCos then
	/// makes OnHeroFinishReady start the battle once they have all walked to their ready points.
	/// </summary>
	public void JumpBeginCosPlay(){
		JumpBtt.instance.Hide ();
		for (int i = 0; i < heros.Count; i++) {
			if (heros[i].dead) {
				heros[i].behaviour.Relive ();
			}
		}
		_jumpBeginCos = true;
		cosPlayCommandParser.Stop ();
		HerosReady ();
	}

	/// <summary>
	/// Only the first result is kept: battleResult and state change only while battleResult is
	/// still Default. EndCosPlay is reached on every call.
	/// </summary>
	public void Win(){
		GameManager.failed = false;
		GameManager.instance.paused = false;
		_gameWin = true;
		if (battleResult == FBattleResultType.Default) {
			battleResult = FBattleResultType.Win;
			state = FBattleState.Win;
		}
		EndCosPlay ();
	}

	/// <summary>
	/// After a win this changes no result or state. The global failed flag, the effects shutdown
	/// and the wave stop still happen.
	/// </summary>
	public void Fail(){
		GameManager.failed = true;
		GameManager.instance.paused = false;
		EFXManager.instance.GoToOff  ();
		waveManager.Stop ();
		if (!_gameWin) {
			_gameFail = true;
			battleResult = FBattleResultType.Fail;
			state = FBattleState.Failed;
			EndCosPlay ();
		}
	}

	public void SelectHero(BaseCharactor hero){
		currentHero = hero;
		heroController.SelectHero (currentHero);
	}

	/// <summary>
	/// Hero i spawns at heroBirthPostions[i], so there must be at least as many birth points as
	/// alliance heroes. Heroes stay disabled until Battle enables them.
	/// </summary>
	void InitHeros(){
		for (int i = 0; i < GameManager.allianceHeros.Count; i++) {
			BaseCharactor bcHero = HeroResourceManager.InstantiateHero (GameManager.allianceHeros [i], heroBirthPostions[i].position, CampType.Alliance);
			heros.Add (bcHero);
			battleHeros.Add (bcHero);
			bcHero.enableCharactor = false;
		}
	}

	void EnableHeros(bool enable){
		for (int i = 0; i < heros.Count; i++) {
			if (heros [i] != null) {
				heros [i].enableCharactor = enable;
			}
		}
	}

	/// <summary>
	/// Starts a ready round. Each hero walks to the ready point with its own index and is
	/// registered as not yet ready.
	/// </summary>
	void HerosReady(){
		heroReadyMap.Clear ();
		for (int i = 0; i < heros.Count; i++) {
			if (heros [i] != null) {
				heros [i].behaviour.MoveWithEvent (heroReadyPostions [i].position, true, true, OnHeroFinishReady);
				heroReadyMap.Add (heros[i] , false);
			}
		}
	}

	/// <summary>
	/// Same walk as HerosReady but outside the ready bookkeeping: arriving heroes only turn to face
	/// right, and nothing starts the battle.
	/// </summary>
	public void HerosMoveToReadyPoints(){
		for (int i = 0; i < heros.Count; i++) {
			if (heros [i] != null) {
				heros [i].behaviour.MoveWithEvent (heroReadyPostions [i].position, true, true, OnAfterMoveToReady);
			}
		}
	}

	void OnAfterMoveToReady(BaseCharactor hero){
		hero.behaviour.FaceTo (DirectionType.Right);
	}

	/// <summary>
	/// With three heroes, the first two arrivals still find a false entry and return; the third
	/// sees every entry true and moves on. A skipped cutscene, AfterCosPlay or no opening cutscene
	/// lead to Battle, and BeforeCosPlay leads to the opening cutscene. Any other ready type with
	/// an opening cutscene does nothing here.
	/// </summary>
	void OnHeroFinishReady(BaseCharactor hero){
		heroReadyMap [hero] = true;
		bool allReady = true;
		foreach (KeyValuePair<BaseCharactor,bool> kv in heroReadyMap) {
			if (!kv.Value) {
				allReady = false;
				break;
			}
		}
		if (allReady) {
			if (_jumpBeginCos) {
				Battle ();
			}else if (playBeginCos) {
				if (heroReadyType == FBattleHeroReadyType.BeforeCosPlay) {
					BeginCosPlay ();
				}else if (heroReadyType == FBattleHeroReadyType.AfterCosPlay) {
					Battle ();
				}
			} else {
				Battle ();
			}
		}
	}

	/// <summary>
	/// Each skill is a copy of the resource, given its archived level and the alliance camp. The
	/// list is cleared first so repeated calls do not add duplicates.
	/// </summary>
	void InitPSkills(){
		pSkills.Clear ();
		for (int i = 0; i < GameManager.allianceSkills.Count; i++) {
			ABasePlayerSkill skill = PlayerSkillResourceManager.GetSkill (GameManager.allianceSkills [i].skillName);
			ABasePlayerSkill skillIns = (ABasePlayerSkill)ABasePlayerSkill.Instantiate (skill);
			skillIns.level = GameManager.allianceSkills [i].level;
			skillIns.camp = CampType.Alliance;
			pSkills.Add (skillIns);
		}
	}

	/// <summary>
	/// Runs one second after Ready. The pet appears at a random birth point and runs to a
	/// separately chosen random ready point.
	/// </summary>
	void InitPet(){
		if (GameManager.archive != null) {
			if (GameManager.archive.otherData.currentPet != null) {
				ABasePet pet = PetResourceManager.GetPet (GameManager.archive.otherData.currentPet);
				if (pet != null) {
					_pet = (ABasePet)ABasePet.Instantiate (pet);

					_pet.transform.position = heroBirthPostions [UnityEngine.Random.Range (0, heroBirthPostions.Length)].position;
					_pet.RunTo (heroReadyPostions [UnityEngine.Random.Range (0, heroReadyPostions.Length)].position);
				}
			}
		}
	}

	public void EnterState(FBattleState newState){
		preState = state;
		state = newState;
	}

	/// <summary>
	/// Leaves a temporary state. A decided result or a started battle takes priority over preState,
	/// which is only restored before Battle. The state being left becomes the new preState.
	/// </summary>
	public void ReverseState(){
		FBattleState temp = state;

		if (_gameWin) {
			state = FBattleState.Win;
		} else if (_gameFail) {
			state = FBattleState.Failed;
		} else if (_isBegin) {
			state = FBattleState.Running;
		} else {
			state = preState;
		}

		preState = temp;
	}

	public bool gameIsOver {
		get {
			return _gameWin || _gameFail;
		}
	}

	/// <summary>
	/// In Running, a UI click comes first, then a pending player skill, then item pickup, and only
	/// then hero control. OptBag skips player skills and holds back hero control while the confirm
	/// panel is open. After a result only item pickup and hero control remain. Pause and ShowResult
	/// do nothing.
	/// </summary>
	void Update(){
		switch (state) {
		case FBattleState.Running:
			DoBack ();
			if (OptUI ()) {
			} else if (!DoPSkill () && !DoItem ()) {
				heroController.DoUpdate ();
			}
			DoRunning ();
			break;
		
		case FBattleState.OptBag:
			if (OptUI ()) {
			} else if (!DoItem ()) {
				if (!UIComfirmPanel.isShow) {
					heroController.DoUpdate ();
				}
			}
			DoRunning();
			break;
		case FBattleState.Pause:
			break;
		case FBattleState.Failed:
			if (OptUI ()) {
			} else {
				if (DoItem ()) {
					return;
				}
				heroController.DoUpdate ();
			}
			break;
		case FBattleState.Win:
			if (OptUI ()) {
			} else {
				if (DoItem ()) {
					return;
				}
				heroController.DoUpdate ();
			}
			break;
		case FBattleState.ShowResult:
			break;
		}
	}

	/// <summary>
	/// Calls BackBag each time the wave index rises above the highest index seen. The floor of 4
	/// means indexes 0 to 4 never trigger it; for example, indexes 4, 5, 5, 6 call it at 5 and at
	/// 6.
	/// </summary>
	void DoBack(){
		//Back bag panel
		if (waveCount < 4) {
			waveCount = 4;
		}
		if (waveCount < waveManager.currentWaveIndex) {
			waveCount = waveManager.currentWaveIndex;
			GameDataUtil.instance.BackBag ();
		}
	}

	bool OptUI(){
		return uiRoot.IsOptUI ();
	}


	/// <summary>
	/// Returns true whenever a skill button is selected, which keeps the click away from item
	/// pickup and hero control. A point skill fires on the next left click, at that click's world
	/// position. A target skill fires at once on currentHero and otherwise stays pending. Both
	/// clear the selection after firing.
	/// </summary>
	bool DoPSkill(){
		if (uiRoot.pSkillList.currentPSkillBtt != null && uiRoot.pSkillList.currentPSkillBtt.pSkill != null) {
			if (uiRoot.pSkillList.currentPSkillBtt.pSkill.needPoint) {
				if (Input.GetMouseButtonDown (0)) {
					uiRoot.pSkillList.currentPSkillBtt.pSkill.skillPoint = Camera.main.ScreenToWorldPoint (Input.mousePosition);
					uiRoot.pSkillList.currentPSkillBtt.pSkill.Active ();
					uiRoot.pSkillList.SetCurrentBtt (null);
				}
			} else if (uiRoot.pSkillList.currentPSkillBtt.pSkill.needTarget && currentHero != null) {
				uiRoot.pSkillList.currentPSkillBtt.pSkill.skillTarget = currentHero;
				uiRoot.pSkillList.currentPSkillBtt.pSkill.Active ();
				uiRoot.pSkillList.SetCurrentBtt (null);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only items listed in allDropItems can be picked up, except in the Windows editor, where any
	/// BaseItem on itemLayer can. A full bag leaves the item in place and shows the bag-full
	/// message. The method returns true for any click on a qualifying item, stored or not.
	/// </summary>
	bool DoItem(){
		if (Input.GetMouseButtonDown (0)) {
			Collider2D col = Physics2D.OverlapPoint ((Vector2)Camera.main.ScreenToWorldPoint (Input.mousePosition), itemLayer);
			if (col != null) {
				BaseItem bi = col.GetComponent<BaseItem> ();
				if (bi != null) {
					if (allDropItems.Contains (bi) || Application.platform == RuntimePlatform.WindowsEditor) {
						ItemEntity itemEntity = new ItemEntity (bi);
						itemEntity.SetCount (bi.count);
						if (GameManager.archive.bag.AddItem (itemEntity)) {
							GlobalSoundManager.instance.PlaySound (ItemInitUtil.initSet.pickUpSound);
							allDropItems.Remove (bi);
							Destroy (bi.gameObject);
							uiRoot.bagPanel.UpdateCurrentPage ();
						} else {
							FrameTip.instance.ShowMsg (LanguageUtil.GetUIValue (bagFullTipKey), FrameTipIcon.Embarrassed);
						}
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// A hero counts as alive while it is not dead or while it is reborning. Null slots are
	/// skipped, so an empty or all-null heros list also fails the battle.
	/// </summary>
	void DoRunning(){
		if (!gameIsOver) {
			bool alldead = true;

			for (int i = 0; i < heros.Count; i++) {
				if (heros [i] != null) {
					if (!heros [i].dead || heros[i].reborning) {
						alldead = false;
						break;
					}
				}
			}

			if (alldead) {
				Fail ();
			}
		}
	}

	/// <summary>
	/// Alliance characters are swapped in place in both hero lists, keeping their index and so
	/// their ready point, and the UI is updated. Other camps go to the wave manager. Only the first
	/// match in each list is replaced.
	/// </summary>
	public void ReplaceCha(BaseCharactor oldCha, BaseCharactor newCha){
		if (oldCha.camp == CampType.Alliance) {
			for (int i = 0; i < heros.Count; i++) {
				if (heros [i] != null && heros [i] == oldCha) {
					heros [i] = newCha;
					break;
				}
			}

			for (int i = 0; i < battleHeros.Count; i++) {
				if (battleHeros [i] != null && battleHeros [i] == oldCha) {
					battleHeros [i] = newCha;
					break;
				}
			}

			uiRoot.ReplaceCha (oldCha, newCha);
		} else {
			waveManager.ReplaceCha (oldCha, newCha);
		}
	}

	void DoOptBag(){
	}

	void DoFailed(){
	}

	void DoWin(){
	}

	public MapModeData mapData {
		get {
			return _mapData;
		}
	}

}
