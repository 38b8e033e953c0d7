/*
 * Wraps one AudioSource registered with GlobalSoundManager: PlaySound swaps in a clip, volume and
 * delay, and StopSound fades it out before stopping. Update caps volume at the level the source
 * had in Awake and copies the global mute flag each frame.
 */
using UnityEngine;
using System.Collections;
using Syrivel.Utils;

[RequireComponent (typeof (AudioSource))]
public class SingleAudio : MonoBehaviour {
	private float maxVolumn;
	private AudioSource _audio;
	public AudioSource myAudio{get{return _audio;}}
	// Use this for initialization
	void Awake () {
		_audio = GetComponent <AudioSource>();
		maxVolumn = _audio.volume;
		if(GlobalSoundManager.instance!=null)
			GlobalSoundManager.instance.Register(_audio);
	}

	public void PlaySound(SoundData sound){
		if(sound.clip != null){
			// Cancels a running fade so it cannot pull the new sound's volume down; the string
			// form matches the string StartCoroutine call.
			this.StopCoroutine("DoStopSound");
			myAudio.clip = sound.clip;
			myAudio.volume = sound.volume;
			myAudio.PlayDelayed(sound.delay);
		}
	}
	public void StopSound(){
		if(myAudio.isPlaying){
			this.StartCoroutine("DoStopSound");
		}
	}
	IEnumerator DoStopSound(){
		// Rate that empties the starting volume in 0.3 seconds, e.g. 0.6 / 0.3 = 2 per second.
		float add = myAudio.volume/0.3f;
		while(myAudio.volume > 0){
			myAudio.volume -= add * Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		myAudio.Stop();
	}

	// Update is called once per frame
	void Update () {
		// A SoundData louder than the starting volume is clipped to it.
		if(_audio.volume > maxVolumn)
			_audio.volume = maxVolumn;
		if(GlobalSoundManager.instance!=null)
			_audio.mute = GlobalSoundManager.instance.isMute;
	}

	void OnDestroy () {
		if(GlobalSoundManager.instance!=null)
			GlobalSoundManager.instance.UnRegister(_audio);
	}
}
