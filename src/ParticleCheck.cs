/*
 * Logs the other object's name whenever Unity reports a particle collision involving this object.
 */
using UnityEngine;

public class ParticleCheck: MonoBehaviour {
	
	void OnParticleCollision(GameObject other)
	{
		Debug.Log ("particle碰撞:" + other.name) ; 
	}
}
