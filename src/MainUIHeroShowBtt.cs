/*
 * A tap on the hero model plays a click sound and a random animation. Holding past
 * longPressCheckTime opens the info tip instead.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainUIHeroShowBtt : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IMoveHandler
{
	public SoundData clickSound;
	public float longPressCheckTime = 0.6f;

	float downTime;
	bool show;

	public virtual void OnPointerClick(PointerEventData eventData)
	{
		if (Time.time - downTime <= longPressCheckTime)
		{
			GlobalSoundManager.instance.PlaySound(clickSound);
			MainUIHeroPanel.instance.RandomPlayAni();
		}
		show = false;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		downTime = Time.time;
		show = true;
	}

	public void OnMove(AxisEventData eventData)
	{
		show = false;
	}

	void Update()
	{
		if (show)
		{
			// Clearing show makes the tip open once per press; a move event also clears it.
			if (Time.time - downTime > longPressCheckTime)
			{
				MainUIHeroPanel.instance.ShowInfoTip();
				show = false;
			}
		}
	}
}
