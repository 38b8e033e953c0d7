/*
 * Forwards a finish call to the BaseSkillRing on its parent, which destroys that ring.
 */
using UnityEngine;

public class SkillRingEvent : MonoBehaviour {
	
	private BaseSkillRing skillRing;
	
	void Awake () {
		skillRing = this.transform.parent.GetComponent<BaseSkillRing>();		
	}
	
	public void finish(){
		skillRing.RemoveSelf();
	}
}
