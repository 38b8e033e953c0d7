/*
 * Background music sources that fade in on start and loop by restarting when playback stops. The
 * static list registers each instance so FadeOut and SetMute can act on all active ones. The mute
 * state is kept in BGMusic.globalMute so instances created later start muted too.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainBgMusic : MonoBehaviour {
	private static List<MainBgMusic> mbgMusics = new List<MainBgMusic>();

	private AudioSource _audio;
	public float fadeOutTime = 1;
	public float maxVolume = 1;
	private float fadeInTime = 4;

	void Awake() {
		_audio = GetComponent<AudioSource>();
		_audio.playOnAwake = false;

		_audio.mute = BGMusic.globalMute;
	}

	void Start() {
		mbgMusics.Add(this);
		FadeIn();
	}

	/// <summary>
	/// Restarts the clip whenever it stops; this is what makes the music loop, and it also resumes
	/// playback after a fade-out.
	/// </summary>
	void Update() {
		if(!_audio.isPlaying) {
			_audio.Play();
		}
	}

	public static void FadeOut() {
		for(int i=0; i<mbgMusics.Count; i++) {
			if(mbgMusics[i] != null && mbgMusics[i].gameObject.activeInHierarchy) {
				mbgMusics[i].FadeOutMusic();
			}
		}
	}

	/// <summary>
	/// Stopping other coroutines first keeps a running fade-in from fighting the fade-out.
	/// </summary>
	public void FadeOutMusic() {
		StopAllCoroutines();
		StartCoroutine(DoFadeOut(fadeOutTime));
	}
	
	private IEnumerator DoFadeOut(float time) {
		// Rate is taken from the current volume, so any level reaches 0 in about fadeOutTime;
		// volume 1 with time 1 drops by about 1 per second.
		float addNum = _audio.volume / time;
		while(_audio.volume > 0) {
			yield return new WaitForEndOfFrame();
			_audio.volume -= addNum * Time.deltaTime;
		}
		_audio.volume = 0;
	}

	public void FadeIn() {
		StartCoroutine(DoFadeIn(fadeInTime));
	}
	
	/// <summary>
	/// Ramps from 0 to maxVolume over time seconds and then snaps to maxVolume exactly to absorb
	/// frame rounding.
	/// </summary>
	private IEnumerator DoFadeIn(float time) {
		_audio.volume = 0;
		float addNum = maxVolume / time;
		float startTime = Time.time;
		while(startTime + time > Time.time) {
			_audio.volume += addNum * Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		_audio.volume = maxVolume;
	}

	public static void SetMute(bool mute) {
		BGMusic.globalMute = mute;
		// Inactive instances keep their old mute setting until their next Awake reads the global
		// flag.
		for(int i=0; i<mbgMusics.Count; i++) {
			if(mbgMusics[i] != null && mbgMusics[i].gameObject.activeInHierarchy) {
				mbgMusics[i]._audio.mute = mute;
			}
		}
	}
}
