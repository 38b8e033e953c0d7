/*
 * Base class for map pickups. Start marks the rune active and shows it; Hide deactivates it, plays
 * the fade and destroys the object 1.5 seconds later. Subclasses check characters with CamIsRight
 * and InSizeArea before acting on them.
 */
using UnityEngine;
using Syrivel.plugins;

public abstract class AbstractRune : GameVedioBehaviour {

	public bool showSize;
	public CampType camp;
	public BaseBuff buffPre;
	public float buffTime;
	public Vector2 sizeRadius;

	public string aniShowTrigger="start";
	public string aniHideTrigger="fade";

	public SoundData showSound;
	public SoundData hideSound;
	public Animator ani;

	/// <summary>
	/// False after Hide, so subclass Update loops stop triggering during the fade.
	/// </summary>
	protected bool _isActive;

	protected AbstractRune(){
	}
	
	void Start () {
		_isActive=true;
		
		ani.SetTrigger(aniShowTrigger);

		if(GlobalSoundManager.instance!=null){
			GlobalSoundManager.instance.PlaySound(showSound);
		}
	}

	public void Hide(){
		_isActive=false;

		ani.SetTrigger(aniHideTrigger);

		if(GlobalSoundManager.instance!=null){
			GlobalSoundManager.instance.PlaySound(hideSound);
		}

		Invoke ("RemoveSelf",1.5f);
	}

	private void RemoveSelf(){
		Destroy(gameObject);
	}

	protected bool InSizeArea(Vector2 point){
		// A box test with half-extents sizeRadius: a radius of (1,0.5) accepts a point 0.8 to the
		// right and 0.5 up.
		return Mathf.Abs(point.x-this.transform.position.x)<=sizeRadius.x
			&& Mathf.Abs(point.y-this.transform.position.y)<=sizeRadius.y;
	}

	public bool CamIsRight(BaseCharactor target){
		if(camp==CampType.Neutral){
			return true;
		}
		return target.camp==camp;
	}

	protected virtual void DoBuff(BaseCharactor target){
		var buff=Instantiate<BaseBuff>(buffPre);
		buff.timeLength=buffTime;
		target.buffManager.AddBuff(buff);
	}

	void OnDrawGizmos(){
		if(showSize){
			Gizmos.color=Color.blue;
			Gizmos.DrawWireCube(this.transform.position,sizeRadius);
		}
	}
}
