/*
 * Holds a map's three difficulty wave sets and runs the one for the current mode, taken from
 * GameManager when logged in and from debugMapMode otherwise. Awake fills unassigned wave sets
 * from named children and collects the pre-placed enemies, which Begin hands to the chosen set.
 * After each non-cutscene wave a rune may be spawned away from the heroes, and when all waves
 * finish FBattleManager.instance.Win is called. firstWaveIsCos also selects currentMapWave, so the
 * set is known before Begin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class FBattleWaveManager : MonoBehaviour {
	[Tooltip("是否为副本地图")]
	public MapType type;
	public BaseItem needItem;

	public string mapName;
	public int level = 0;
	public Sprite icon;
	public string description;
	public MapMode debugMapMode = MapMode.Normal;
	public MapMode mapMode = MapMode.Normal;

	public MapWaveManager normalMapWave;
	public MapWaveManager hardMapWave;
	public MapWaveManager veteranMapWave;

	public List<BaseCharactor> rawEnemies = new List<BaseCharactor>();

	void Awake(){
		if (normalMapWave == null) {
			Transform tWave = transform.FindChild ("Normal");
			if (tWave != null) {
				normalMapWave = tWave.GetComponent<MapWaveManager> ();
			}
		}

		if (hardMapWave == null) {
			Transform tWave = transform.FindChild ("Hard");
			if (tWave != null) {
				hardMapWave = tWave.GetComponent<MapWaveManager> ();
			}
		}

		if (veteranMapWave == null) {
			Transform tWave = transform.FindChild ("Verteran");
			if (tWave != null) {
				veteranMapWave = tWave.GetComponent<MapWaveManager> ();
			}
		}

		Transform trEnemies = transform.FindChild ("RawEnemies");
		if (trEnemies != null) {
			// Passing true also collects enemies that start inactive.
			rawEnemies = new List<BaseCharactor>(trEnemies.GetComponentsInChildren<BaseCharactor> (true));
		}

		StartCoroutine ("RefreshP");
	}

	/// <summary>
	/// Waits half a second, then refreshes each collected enemy's properties, one per frame.
	/// </summary>
	IEnumerator RefreshP(){
		yield return new WaitForSeconds (0.5f);
		for (int i = 0; i < rawEnemies.Count; i++) {
			if (rawEnemies [i] != null) {
				rawEnemies [i].property.RefreshFiled ();	
				yield return new WaitForEndOfFrame ();
			}
		}
	}

	public MapWaveManager currentMapWave{ get; set; }

	/// <summary>
	/// Read every running frame by FBattleManager.DoBack, so a wave set must have been selected by
	/// firstWaveIsCos or Begin beforehand.
	/// </summary>
	public int currentWaveIndex{
		get{
			return currentMapWave.currentBeginWaveIndex;
		}
	}

	public int totalWaveCount{
		get{ 
			return currentMapWave.waves.Count;
		}
	}

	/// <summary>
	/// Selects the wave set again, because the mode may have changed since firstWaveIsCos. It then
	/// passes in the raw enemies and hooks up both finish events before starting.
	/// </summary>
	public void Begin(){
		mapMode = GetMapMode ();

		if (mapMode == MapMode.Normal) {
			currentMapWave = normalMapWave;
		} else if (mapMode == MapMode.Hard) {
			currentMapWave = hardMapWave;
		} else {
			currentMapWave = veteranMapWave;
		}

		currentMapWave.SetRawChas (rawEnemies);
		currentMapWave.SetFinishWavesEvent (OnFinishWaves);
		currentMapWave.OnFinishNotCosWaveEvent += OnFinishNotCosWave;
		currentMapWave.Begin ();
	}

	/// <summary>
	/// With onlyOneRuneInBattle, a rune is started only when none exist; otherwise while fewer than
	/// 20 exist. Stopping first keeps a single CreateRune coroutine running.
	/// </summary>
	void OnFinishNotCosWave(int index){
		if (RandomRuneFactory.instance != null) {
			if (GameInitConfigUtil.config.onlyOneRuneInBattle) {
				if (RandomRuneFactory.instance.allRunes.Count == 0) {
					StopCoroutine ("CreateRune");
					StartCoroutine ("CreateRune");
				}
			} else if (RandomRuneFactory.instance.allRunes.Count < 20) {
				StopCoroutine ("CreateRune");
				StartCoroutine ("CreateRune");
			}
		}
	}

	/// <summary>
	/// Tries one random screen point per frame until a rune is created, with margins of 120 pixels
	/// and 110 at the top. A point is rejected if its grid node is not walkable, or if it lies
	/// within 1 unit horizontally or within runeDisFromCha vertically of any valid hero.
	/// </summary>
	IEnumerator CreateRune(){
		yield return new WaitForEndOfFrame ();
		AbstractRune run = null;
		while (run == null) {
			Vector2 pos = new Vector2(UnityEngine.Random.Range (120, Screen.width - 120), UnityEngine.Random.Range (120, Screen.height - 110));
			pos = Camera.main.ScreenToWorldPoint((Vector3)pos);
			Syrivel.plugins.GridNode node = Syrivel.plugins.MapGridFactory.instance.GetNode ((Vector3)pos);
			if (node.walkable) {
				bool canCreate = true;
				for (int i = 0; i < FBattleManager.instance.heros.Count; i++) {
					if (CharactorUtil.IsValid (FBattleManager.instance.heros [i])) {
						float disx = (FBattleManager.instance.heros [i].transform.position.x - pos.x);
						float disy = (FBattleManager.instance.heros [i].transform.position.y - pos.y);
						if (Mathf.Abs (disx) < 1 || Mathf.Abs (disy) < GameInitConfigUtil.config.runeDisFromCha) {
							canCreate = false;
							break;
						}
					}
				}
				if (canCreate) {
					run = RandomRuneFactory.instance.Create (pos);
				}
			}
			yield return new WaitForEndOfFrame ();
		}
	}

	public void Stop(){
		currentMapWave.Stop ();
	}

	void OnFinishWaves(){
		FBattleManager.instance.Win ();
	}

	public MapWaveManager GetCurrentMapWaveManager(){
		return currentMapWave;
	}

	public void ReplaceCha(BaseCharactor oldCha, BaseCharactor newCha){
		if (currentMapWave != null) {
			currentMapWave.ReplaceCha (oldCha, newCha);
		}
	}

	/// <summary>
	/// True for every map type except LevelMap.
	/// </summary>
	public bool isFBMap{
		get{
			return type != MapType.LevelMap;
		}
	}

	/// <summary>
	/// Also selects currentMapWave as a side effect. An empty wave list or a null first wave counts
	/// as no cutscene.
	/// </summary>
	public bool firstWaveIsCos(){
		mapMode = GetMapMode ();
		if (mapMode == MapMode.Normal) {
			currentMapWave = normalMapWave;
		} else if (mapMode == MapMode.Hard) {
			currentMapWave = hardMapWave;
		} else {
			currentMapWave = veteranMapWave;
		}
		if (currentMapWave.waves.Count > 0 && currentMapWave.waves[0] != null) {
			return currentMapWave.waves[0].cosWave;
		}
		return false;
	}

	private MapMode GetMapMode(){
		MapMode mode;

		if (GameManager.isLogin) {
			mode = GameManager.mapMode;
		} else {
			mode = debugMapMode;
		}

		return mode;
	}

}
