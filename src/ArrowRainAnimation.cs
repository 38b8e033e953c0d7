/*
 * Animates one falling arrow of an arrow-rain skill, and the arrow deals its hit just before it
 * lands. MoveTo stores the landing point and restarts the DoMoveTo coroutine. That coroutine plays
 * a start sound and picks one random enemy near the landing point. It then flies the arrow from an
 * offset start toward the point and calls arrowRainSkill.Execute once on that enemy. On landing it
 * fires the animator trigger, plays an arrival sound, waits stayTime and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ArrowRainAnimation : MonoBehaviour {
	
	[HideInInspector]
	public ArrowRain arrowRainSkill;
	public float speed = 2;
	public float stayTime = 1;
	/// <summary>
	/// Start point relative to the landing point, jittered by offsetWave: with (-1,2) and (0.2,0.2)
	/// the arrow starts 0.8 to 1.2 left of it and 1.8 to 2.2 above it.
	/// </summary>
	public Vector2 offset = new Vector2(-1,2);
	public Vector2 offsetWave = new Vector2(0.2f,0.2f);
	
	/// <summary>
	/// Half-sizes of the search rectangle: with (0.5,0.3) an enemy counts when its x is within 0.5
	/// and its y within 0.3 of the landing point.
	/// </summary>
	public Vector2 checkTargetArea = new Vector2(0.5f,0.3f);
	
	public List<SoundData> startSounds = new List<SoundData>();
	public List<SoundData> arriveSounds = new List<SoundData>();
	
	public Animator ani;
	
	public string triggerName = "swing";
	
	public float effectHight = 0.5f;
	        
	private Vector3 from;
	private Vector3 to;
	
	private bool hasAttack;
	
	private BaseCharactor temp;
	private AudioSource _audio;
	void Awake(){
		_audio = GetComponent<AudioSource>();
		if(GlobalSoundManager.instance != null)
			GlobalSoundManager.instance.Register(_audio);
	}
	
	public void MoveTo(Vector2 to){
		this.to = to;
		// The coroutine is started by name so that a second MoveTo can cancel a flight already
		// under way.
		StopCoroutine("DoMoveTo");
		StartCoroutine("DoMoveTo");
	}
	
	IEnumerator DoMoveTo(){		
		
		SoundData sd = null;
		if(startSounds.Count > 0){
			sd = startSounds[Random.Range(0,startSounds.Count)];
			if(sd.clip != null){
				_audio.clip = sd.clip;
				_audio.Play();
			}
		}
		
		BaseCharactor target = null;
		List<BaseCharactor> chas = new List<BaseCharactor>();
		for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++) {
			temp = GameScriptManager.instance.allChasList[i];
			if( temp != null && ! temp.dead && temp.camp != arrowRainSkill.camp ){
				Vector2 v = to - temp.transform.position;
				if(Mathf.Abs(v.x) <= checkTargetArea.x && Mathf.Abs(v.y) <= checkTargetArea.y ){
					chas.Add (temp);
				}
			}
		}
		
		// With no candidate the target stays null, and the arrow lands without dealing damage.
		if(chas.Count > 0) target = chas[Random.Range(0,chas.Count)];
				
		// The landing y is stored in z, and the start point gets the same z because offset adds
		// none. The loop test therefore compares the current y against the landing y, and
		// direction has no z part, so z never changes in flight.
		to.z = to.y;		
		from = to + new Vector3(offset.x + Random.Range(- offsetWave.x,offsetWave.x),offset.y + Random.Range(- offsetWave.y,offsetWave.y), 0);
		this.transform.position = from;
		
		Vector2 direction = to - from;
		Quaternion q = Quaternion.FromToRotation(Vector2.right,direction);
		this.transform.rotation = q;

		yield return new WaitForEndOfFrame();
		
		while (this.transform.position.y >= this.transform.position.z) {				
			direction = to - this.transform.position;
			
			this.transform.Translate(direction.normalized * speed * Time.deltaTime ,Space.World);
		
			if(target != null && hasAttack == false){

				// The hit comes early: with effectHight 0.5 it fires once the arrow is within 0.5
				// above the landing y. hasAttack keeps it to one Execute.
				if(this.transform.position.y - effectHight <= to.y){
					hasAttack = true;				
					PlayerSkillExecuteData data = new PlayerSkillExecuteData();
					data.ids.Add(target.id);				
					arrowRainSkill.Execute(data);
				}
			}
			
			yield return new WaitForEndOfFrame();
		}
		
		ani.SetTrigger(triggerName);
		
		sd = null;
		if(arriveSounds.Count > 0){
			sd = arriveSounds[Random.Range(0,arriveSounds.Count)];
			if(sd.clip != null){
				_audio.clip = sd.clip;
				_audio.Play();
			}
		}
		
		// The arrow stays visible for stayTime after landing, then RemoveSelf unregisters its
		// AudioSource from the global manager it joined in Awake.
		yield return new WaitForSeconds(stayTime);		
		RemoveSelf();
	}
	
	
	private void RemoveSelf(){
	
		if(GlobalSoundManager.instance != null)
			GlobalSoundManager.instance.UnRegister(_audio);
		
		GameObject.Destroy(this.gameObject);
	}	
}
