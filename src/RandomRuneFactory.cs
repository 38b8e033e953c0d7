/*
 * Spawns random rune prefabs at walkable points visible on screen, either on demand or every
 * interval seconds while fewer than MAX_COUNT_RUNE live runes exist. The last instance to wake
 * becomes the static instance.
 */
using UnityEngine;
using Syrivel.plugins;
using System.Collections.Generic;

public class RandomRuneFactory : MonoBehaviour {

	public const int MAX_COUNT_RUNE=20;

	public float interval=10;
	public AbstractRune[] runePres;

	[Tooltip("自动按时间间隔来创建，受限于最大数量")]
	public bool autoCreate=false;

	private float _lastTime=0;

	private List<AbstractRune> _allRunes=new List<AbstractRune>();
	public List<AbstractRune> allRunes{
		get {
			// Destroyed runes are pruned on every read, so Count includes live runes only.
			_allRunes.RemoveAll(o=>o==null);
			return _allRunes;
				}
	}

	private static RandomRuneFactory _instance;

	void Awake () {
		_instance=this;
	}
	
	void Update () {
		if(autoCreate && _lastTime+interval<Time.time && allRunes.Count<MAX_COUNT_RUNE){
			// Only a successful Create resets _lastTime, so a RandomCreate that lands on an
			// unwalkable point is retried on the next frame.
			RandomCreate();
		}
	}

	/**
	 * 如果随机后的位置是不可行走的，则返回空
	 * 否则，返回creature
	 */
	public AbstractRune RandomCreate(){
		//初始化到地图中,从屏幕范围内找随机点。
		int x=Random.Range(0,Screen.width);
		int y=Random.Range(0,Screen.height);
		
		Vector2 point=Camera.main.ScreenToWorldPoint(new Vector2(x,y));
		GridNode node=MapGridFactory.instance.GetNode(point);
		if(node!=null && node.walkable){
			return Create(point);
		}

		return null;
	}

	public AbstractRune Create(Vector2 pos){
		_lastTime=Time.time;
		AbstractRune  prefab=runePres[Random.Range(0,this.runePres.Length)];
		
		var item=Instantiate<AbstractRune>(prefab);
		// z mirrors y for depth.
		item.transform.position=new Vector3(pos.x,pos.y,pos.y);
		_allRunes.Add(item);

		return item;
	}

	public static RandomRuneFactory instance{
		get{return _instance;}
	}
}
