/*
 * Keeps a team's heroes as one comma-separated string of hero names. GetHeros resolves each name
 * through GameManager.archive, and SetHeros rebuilds the string from entity names. AddHero and
 * RemoveHero split the string, edit the name list and join it again, keeping the order of the
 * remaining names.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class EvbetoEntity : BaseEntity {
    public string icon;
    public string heros;
    public string subArchiveId;
    public string chaName;
    public bool locked;
    public int score;
    public int ranking;
    public int wins;
    public int draws;
    public int loses;

    public List<HeroEntity> GetHeros() {
        List<HeroEntity> hs = new List<HeroEntity>();
        if (heros != null) {
            // Names the archive does not hold are skipped, so the result can be shorter than the
            // stored list.
            string[] ids = heros.Split(',');
            for (int i = 0; i < ids.Length; i++) {
                HeroEntity h = GameManager.archive.GetHero(ids[i]);
                if (h != null) {
                    hs.Add(h);
                }
            }
        }

        return hs;
    }

    public void SetHeros(List<HeroEntity> list) {
        // Order follows the given list, and duplicate names are kept as they are.
        string[] hs = new string[list.Count];
        for (int i = 0; i < list.Count; i++) {
            hs[i] = list[i].heroName;
        }
        heros = String.Join(",", hs);
    }

    public void RemoveHero(string heroName) {
        if (heros != null) {
            string[] hs = heros.Split(',');
            for (int i = 0; i < hs.Length; i++) {
                // Only the first matching name is dropped, so "a,b,a" minus "a" becomes "b,a".
                if (hs[i] == heroName) {
                    hs[i] = null;
                    break;
                }
            }
            List<string> list = new List<string>();
            for (int i = 0; i < hs.Length; i++) {
                if (hs[i] != null) {
                    list.Add(hs[i]);
                }
            }
            heros = string.Join(",", list.ToArray());
        }
    }
    public void AddHero(string heroName) {
        // Null, empty or whitespace-only names are ignored.
        if (heroName != null && heroName.Trim() != string.Empty) {
            List<string> hlist = null;
            if (heros != null) {
                string[] array = heros.Split(',');
                hlist = new List<string>(array);
            } else {
                hlist = new List<string>();
            }
            // A name already present is not added again, so adding "b" to "a,b" leaves "a,b".
            if (!hlist.Contains(heroName)) {
                hlist.Add(heroName);
            }
            heros = string.Join(",", hlist.ToArray());
        }
    }
}
