/*
 * A selectable head button in the hero list: it shows a hero's icon or a placeholder, and a static
 * field tracks the one selected button so that pressing another clears the old border. Presses on
 * locked or empty buttons are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaikeChaBtt : AUIBtt
{
		public BaseCharactor heroPre;
		public Image icon;
		public Image border;
		public Image noneIcon;
		public static BaikeChaBtt currentBtt;
		public BaikeHeroList heroList;
		public Color selectedBorderColor = Color.white;
		public Color normalBorderColor = Color.black;
		[System.NonSerialized]
		public bool locked;

		/// <summary>
		/// The previous static selection is cleared before this button claims it, so at most one
		/// button shows the selected border.
		/// </summary>
		public override void BttUp (bool playSound)
		{
				if (!locked && heroPre != null)
				{
						if (currentBtt != null)
						{
								currentBtt.CancelSelect ();
						}
						currentBtt = this;
						Select ();
						base.BttUp (playSound);
				}
		}

		void Update ()
		{
				// Runs every frame, so a button whose hero has been cleared drops its selection.
				if (heroPre == null)
				{
						CancelSelect ();
				}
		}

		public void Select ()
		{
				border.color = selectedBorderColor;
		}

		public void CancelSelect ()
		{
				if (currentBtt == this)
				{
						currentBtt = null;
				}
				border.color = normalBorderColor;
		}

		public void SetHero (BaseCharactor hero, bool locked)
		{
				border.color = normalBorderColor;
				heroPre = hero;
				this.locked = locked;
				// A locked hero still gets its sprite assigned below, but the placeholder is what
				// shows.
				if (hero == null || locked)
				{
						icon.gameObject.SetActive (false);
						noneIcon.gameObject.SetActive (true);
				} else
				{
						icon.gameObject.SetActive (true);
						noneIcon.gameObject.SetActive (false);
				}

				if (hero != null)
				{
						icon.sprite = hero.icon;
				}
		}

		public void RemoveSelf ()
		{
				Destroy (gameObject);
		}
}
