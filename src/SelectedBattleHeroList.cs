/*
 * Keeps the heroes picked for battle, newest first and capped at the number of slot buttons. It
 * renders them into those slots and calls mbhList.Check after each change. Clicking a filled slot
 * removes its hero, and GetSelectedHeros maps the picks to archive entries by name.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class SelectedBattleHeroList : MonoBehaviour
{
		public MapBattleHeroList mbhList;
		public List<HeroHeadBtt> heroBtts = new List<HeroHeadBtt> ();
		private List<BaseCharactor> _heros = new List<BaseCharactor> ();
		public static SelectedBattleHeroList instance;

		void Awake ()
		{
				for (int i = 0; i < heroBtts.Count; i++)
				{
						heroBtts [i].selectEvent = new Action<AUIBtt> (OnBttClick);
				}

				instance = this;
		}

		void OnEnable ()
		{
				Render ();
		}

		public void Render ()
		{
				RenderBtts ();
		}

		private void OnBttClick (AUIBtt newBtt)
		{
				HeroHeadBtt hhbtt = (HeroHeadBtt)newBtt;

				if (_heros.Contains (hhbtt.heroPre))
				{
						_heros.Remove (hhbtt.heroPre);
						RenderBtts ();
				}
				mbhList.Check ();
		}

		public void AddOrRemoveBattleHero (BaseCharactor hero)
		{
				if (_heros.Contains (hero))
				{
						_heros.Remove (hero);
				} else
				{
						_heros.Insert (0, hero);
						// With four slots and four picks, adding a fifth hero inserts it at 0 and
						// removes index 4, dropping the oldest pick.
						if (_heros.Count >= (heroBtts.Count))
						{
								for (int i = _heros.Count - 1; i >= (heroBtts.Count); i--)
								{
										_heros.RemoveAt (i);
								}
						}
				}

				RenderBtts ();
				mbhList.Check ();
		}

		private void RenderBtts ()
		{
				for (int i = 0; i < heroBtts.Count; i++)
				{
						// Slots past the end of the selection are cleared with a null hero.
						if (i >= _heros.Count)
						{
								heroBtts [i].SetHero (null, false);
						} else
						{
								heroBtts [i].SetHero (_heros [i], false);
						}
				}
		}

		public List<HeroEntity> GetSelectedHeros ()
		{
				List<HeroEntity> list = new List<HeroEntity> ();
				for (int i = 0; i < _heros.Count; i++)
				{
						list.Add (GameManager.archive.GetHero (_heros [i].charactorName));
				}

				return list;
		}

		public bool HasSelectedHero (BaseCharactor hero)
		{
				return _heros.Contains (hero);
		}

		/// <summary>
		/// The setter replaces the list without re-rendering the slots or calling Check.
		/// </summary>
		public List<BaseCharactor> heros {
				get {
						return _heros;
				}
				set {
						_heros = value;
				}
		}
}
