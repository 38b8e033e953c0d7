/*
 * Base class for touch buttons. Pressing plays the down sound. Releasing fires selectEvent with
 * this button, then plays the up sound if asked. The remaining handlers are empty hooks for
 * subclasses.
 */
using System;
using UnityEngine;

public abstract class AUIBtt : MonoBehaviour
{
	public Action<AUIBtt> selectEvent;
	public SoundData bttUpSound;
	public SoundData bttDownSound;

	public virtual void BttDown()
	{
		PlaySound(bttDownSound);
	}

	public virtual void BttUp(bool playSound)
	{
		if (selectEvent != null)
			selectEvent(this);
        if (playSound) { 
				PlayBttUpSound();
        }
	}

    protected void PlayBttUpSound()
    {
        PlaySound(bttUpSound);
    }

	public virtual void BttDownUp()
	{}

	public virtual void BttOverUp()
	{}

	public virtual void BttTouchMoved()
	{}

	public virtual void BttLongPressed()
	{}

	protected void PlaySound(SoundData sound)
	{
		// If the sound, its clip or the global manager instance is missing, nothing plays.
		if (sound != null && sound.clip != null && GlobalSoundManager.instance != null)
			GlobalSoundManager.instance.PlaySound(sound);
	}
}
