/*
 * Animates one falling ice arrow. MoveTo stores the landing point and starts DoMoveTo. DoMoveTo
 * builds the start point from the jittered offset, mirrored in x when fromDirection is Left, and
 * moves the arrow in a fixed direction until it reaches the landing y. It then snaps to the
 * landing point and passes every active, living character of another camp inside checkTargetArea
 * to OnHitEvent. Last, it fires the animator trigger, plays an arrival sound, waits stayTime and
 * destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IceRainArrow : MonoBehaviour {
	
	/// <summary>
	/// Characters whose camp differs from this one count as enemies in the hit scan.
	/// </summary>
	public CampType camp;

	public float speed = 2;
	public float stayTime = 1;
	public Vector2 offset = new Vector2(-1,2);
	public Vector2 offsetWave = new Vector2(0.2f,0.2f);
	
	public Vector2 checkTargetArea = new Vector2(0.5f,0.3f);
	
	public List<SoundData> startSounds = new List<SoundData>();
	public List<SoundData> arriveSounds = new List<SoundData>();
	
	public Animator ani;
	
	public string triggerName = "hit";
		
	public GameObject arrowObj;
		
	public DirectionType fromDirection;
	
	/// <summary>
	/// Called once for each character hit; if it is null, the hits do nothing.
	/// </summary>
	public System.Action<BaseCharactor> OnHitEvent;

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
		StartCoroutine("DoMoveTo");
	}
	
	IEnumerator DoMoveTo(){		
		
		SoundData sd = null;
		if(startSounds.Count > 0){
			sd = startSounds[Random.Range(0,startSounds.Count)];
			if(sd.clip != null){
				// The clip plays at the volume stored in the SoundData, without replacing the
				// source's clip.
				_audio.PlayOneShot(sd.clip,sd.volume);
			}
		}
		
		to.z = to.y;		
		from = new Vector3(offset.x + Random.Range(- offsetWave.x,offsetWave.x),offset.y + Random.Range(- offsetWave.y,offsetWave.y), 0);
		
		if(fromDirection == DirectionType.Left){
			// With offset (-1,2), a Left start puts the arrow 0.8 to 1.2 to the right of the
			// landing point instead of the left.
			from.x *= -1;
		}
		
		from = from + to;
		
		this.transform.position = from;
		
		Vector2 direction = to - from;
		// The direction is fixed once at launch, so the flight is a straight line.
		direction.Normalize();
		Quaternion q = Quaternion.FromToRotation(Vector2.right,direction);
		arrowObj.transform.rotation = q;
		yield return new WaitForEndOfFrame();
		
		Vector3 pos = Vector3.zero;
		// z is held at the landing y for the whole flight.
		float z = to.y;
		// The last step can carry the arrow below the landing y, so the position is snapped to the
		// landing point afterward.
		while (this.transform.position.y > to.y ) {				
			pos = this.transform.position + new Vector3(direction.x,direction.y) * speed * Time.deltaTime;
			pos.z = z;
			this.transform.position = pos;
			
			yield return new WaitForEndOfFrame();
		}
		
		pos = to;
		pos.z = pos.y;
		this.transform.position = pos;
		
		//受击目标		
		try{
			// Every matching character is hit. Any exception in the scan is swallowed, so the
			// animation, sound and removal still run.
			for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++) {
				temp = GameScriptManager.instance.allChasList[i];
				if( temp != null && ! temp.dead && temp.gameObject.activeInHierarchy 
				&& temp.camp != camp){
					Vector2 v = to - temp.transform.position;
					// Same rectangle rule as checkTargetArea: |dx| and |dy| must each be within
					// its x and y.
					if(Mathf.Abs(v.x) <= checkTargetArea.x && Mathf.Abs(v.y) <= checkTargetArea.y ){
						this.OnHit(temp);
					}
				}
			}
		}catch{}
	
		if(ani != null)
			ani.SetTrigger(triggerName);
		
		sd = null;
		if(arriveSounds.Count > 0){
			sd = arriveSounds[Random.Range(0,arriveSounds.Count)];
			if(sd.clip != null){
				_audio.PlayOneShot(sd.clip,sd.volume);
			}
		}
		
		yield return new WaitForSeconds(stayTime);		
		// Unregisters the AudioSource registered in Awake, then destroys the arrow.
		RemoveSelf();
	}	
	
	private void OnHit(BaseCharactor target){
		if(OnHitEvent != null){
			OnHitEvent(target);
		}
	}
	
	private void RemoveSelf(){
	
		if(GlobalSoundManager.instance != null)
			GlobalSoundManager.instance.UnRegister(_audio);
			
		GameObject.Destroy(this.gameObject);
	}
}
