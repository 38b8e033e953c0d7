/*
 * Builds the hero list. First it syncs the archive's heroes with HeroResourceManager: any missing
 * hero is added as a locked level-1 entry, and entries no longer backed by a hero resource are
 * dropped. It then copies the heroes, orders them from high level to low, creates one head button
 * per hero stacked downward by heightPerCell, and resizes its own RectTransform to fit.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainUIHeroPanelList : MonoBehaviour
{
	public MainUIHeroPanelHeadBtt heroBttPre;
	public Vector2 beginPadding;
	public float bottomPadding;
	public float heightPerCell;

	List<MainUIHeroPanelHeadBtt> allBtts = new List<MainUIHeroPanelHeadBtt>();

	public void Init()
	{
		Render();
	}

	public void Check()
	{
		for (int i = 0; i < allBtts.Count; i++)
		{
			allBtts[i].CheckLockInfo();
		}
	}

	public void Render()
	{
		for (int i = 0; i < allBtts.Count; i++)
		{
			// Old buttons are destroyed so that repeated Render calls don't pile up duplicates.
			GameObject.Destroy(allBtts[i].gameObject);
		}
		allBtts.Clear();

		HeroResourceManager.LoadAll();
		foreach (var item in HeroResourceManager.allHeros)
		{
			bool has = false;
			for (int i = 0; i < GameManager.archive.heros.Count; i++)
			{
				if (GameManager.archive.heros[i].heroName == item.Value.charactorName)
				{
					has = true;
					break;
				}
			}

			if (!has)
			{
				HeroEntity hero = new HeroEntity(item.Value);
				hero.level = 1;
				// Only the first skill starts at level 1; a null first slot is left alone.
				if (hero.skills.Count > 0)
				{
					SkillEntity skill = hero.skills[0];
					if (skill != null)
					{
						skill.level = 1;
					}
				}
				hero.locked = true;
				GameManager.archive.heros.Add(hero);
			}
		}


		// Walking backward keeps RemoveAt from shifting entries that are not yet checked.
		for (int j = GameManager.archive.heros.Count - 1; j >= 0; j--)
		{
			var charactor = HeroResourceManager.GetHero(GameManager.archive.heros[j].heroName);
			if (charactor == null || !charactor.hero)
			{
				GameManager.archive.heros.RemoveAt(j);
			}
		}




		List<HeroEntity> heros = new List<HeroEntity>();
		for (int i = 0; i < GameManager.archive.heros.Count; i++)
		{
			heros.Add(GameManager.archive.heros[i]);
		}

		// Bubble passes move higher levels forward; only strictly greater levels swap, so equal
		// levels keep their archive order.
		for (int i = 0; i < heros.Count; i++)
		{
			for (int j = heros.Count - 1; j > i; j--)
			{
				if (heros[j].level > heros[j - 1].level)
				{
					var temp = heros[j];
					heros[j] = heros[j - 1];
					heros[j - 1] = temp;
				}
			}
		}

		for (int i = 0; i < heros.Count; i++)
		{
			MainUIHeroPanelHeadBtt newBtt = GameObject.Instantiate<MainUIHeroPanelHeadBtt>(heroBttPre);

			bool hasTip = GameManager.archive.tip.heros.Contains(heros[i].heroName);

			newBtt.SetHero(heros[i], heros[i].locked, hasTip);
			InitBtt(newBtt, i);
			allBtts.Add(newBtt);
		}

		var rect = GetComponent<RectTransform>();
		var size = rect.sizeDelta;
		// E.g. top padding 20, bottom padding 10 and 5 buttons of 100 give a height of 530.
		size.y = beginPadding.y + bottomPadding + allBtts.Count * heightPerCell;
		rect.sizeDelta = size;
	}

	void InitBtt(MainUIHeroPanelHeadBtt newBtt, int index)
	{
		newBtt.transform.SetParent(transform);
		newBtt.transform.localScale = Vector3.one;

		var rect = newBtt.GetComponent<RectTransform>();

		Vector2 pos = Vector2.zero;
		pos.x = beginPadding.x;
		pos.y = -(beginPadding.y + index * heightPerCell);

		rect.anchoredPosition = pos;
	}

	public List<MainUIHeroPanelHeadBtt> heroBtts
	{
		get
		{
			return allBtts;
		}
	}
}
