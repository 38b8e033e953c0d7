/*
 * Static cache of character prefabs from the Resources folders Heros, Enemies and friend_unit.
 * _loadedChas holds every cached prefab by name, and _loadedHeros, _loadedEnemies and
 * _loadedFriends split entries by source. GetHero loads one prefab on demand under the requested
 * name, while LoadAll scans all three folders keyed by charactorName, so the two only line up when
 * those names match. LoadAll runs once until ForceReloadAll clears everything, and the all
 * properties call it before returning the live dictionaries. InstantiateHero clones a cached
 * prefab and sets it up from a HeroEntity.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HeroResourceManager : MonoBehaviour {

    /// <summary>
    /// Guards LoadAll so the folders are scanned only once; ForceReloadAll resets it.
    /// </summary>
    private static bool loadedAll = false;

    private static Dictionary<string, BaseCharactor> _loadedHeros = new Dictionary<string, BaseCharactor>();
    private static Dictionary<string, BaseCharactor> _loadedFriends = new Dictionary<string, BaseCharactor>();
    private static Dictionary<string, BaseCharactor> _loadedEnemies = new Dictionary<string, BaseCharactor>();
    private static Dictionary<string, BaseCharactor> _loadedChas = new Dictionary<string, BaseCharactor>();

    public static BaseCharactor GetChaByChaResourceType(string chaName, ChaResourceType type)
    {
		if (chaName == null || chaName.Trim() == string.Empty)
		{
			return null;
		}
        BaseCharactor cha = null;
        // Friend goes through GetHero, which searches every cache and may load from disk; Hero and
        // Enemy only read their own cache and return null for names not yet loaded. Any other type
        // returns null.
        if (type == ChaResourceType.Friend)
        {
            cha = GetHero(chaName);
        }
        else if (type == ChaResourceType.Hero)
        {
            if (_loadedHeros.ContainsKey(chaName))
            {
                cha = _loadedHeros[chaName];
            }
        }
        else if (type == ChaResourceType.Enemy)
        {
            if (_loadedEnemies.ContainsKey(chaName))
            {
                cha = _loadedEnemies[chaName];
            }
        }

        return cha;
    }

    /// <summary>
    /// 获取一个Hero
    /// </summary>
    /// <param name="heroName"></param>
    /// <returns></returns>
    public static BaseCharactor GetHero(string heroName)
    {
        if (heroName == null || heroName.Trim() == string.Empty)
        {
            return null;
        }
        BaseCharactor cha = null;
        // Lookup order is the combined cache, enemies, friends, then the folders Heros, Enemies
        // and friend_unit in turn; the first folder holding a prefab of that name wins, e.g. a
        // name in both Heros and Enemies is cached as a hero.
        if (_loadedChas.ContainsKey(heroName))
        {
            cha = _loadedChas[heroName];
        }
        else if (_loadedEnemies.ContainsKey(heroName))
        {
            cha = _loadedEnemies[heroName];
        }
        else if (_loadedFriends.ContainsKey(heroName))
        {
            cha = _loadedFriends[heroName];
        }
        else
        {
            GameObject go = Resources.Load("Heros/" + heroName) as GameObject;
            if (go != null)
            {
                cha = go.GetComponent<BaseCharactor>();
                // Cached under the requested name, not under charactorName.
                _loadedChas.Add(heroName, cha);
                _loadedHeros.Add(heroName, cha);
            }
            else
            {
                go = Resources.Load("Enemies/" + heroName) as GameObject;
                if (go != null)
                {
                    cha = go.GetComponent<BaseCharactor>();
                    _loadedChas.Add(heroName, cha);
                    _loadedEnemies.Add(heroName, cha);
                }
                else
                {
                    go = Resources.Load("friend_unit/" + heroName) as GameObject;
                    if (go != null)
                    {
                        cha = go.GetComponent<BaseCharactor>();
                        _loadedChas.Add(heroName, cha);
                        _loadedFriends.Add(heroName, cha);
                    }
                }
            }
        }
        return cha;
    }

    public static void ForceReloadAll()
    {
        loadedAll = false;
        _loadedHeros.Clear();
        _loadedFriends.Clear();
        _loadedEnemies.Clear();
        _loadedChas.Clear();
    }

    public static void LoadAll()
    {
        if (loadedAll)
        {
            return;
        }
        // Set before scanning, and the scan order matters for duplicates: heros, then friends,
        // then enemies, with the first folder to add a charactorName keeping it.
        loadedAll = true;
        LoadAllHeros();
        LoadAllFriends();
        LoadAllEnemies();
    }

    private static void LoadAllHeros()
    {
        UnityEngine.Object[] gos = Resources.LoadAll("Heros");
        foreach (GameObject go in gos)
        {
            BaseCharactor cha = go.GetComponent<BaseCharactor>();
            // Prefabs without a BaseCharactor component are skipped, and a name already cached is
            // not replaced.
            if (cha != null)
            {
                if (!_loadedChas.ContainsKey(cha.charactorName))
                {
                    _loadedChas.Add(cha.charactorName, cha);
                    _loadedHeros.Add(cha.charactorName, cha);
                }
            }
        }
    }
    private static void LoadAllFriends()
    {
        UnityEngine.Object[] gos = Resources.LoadAll("friend_unit");
        foreach (GameObject go in gos)
        {
            BaseCharactor cha = go.GetComponent<BaseCharactor>();
            if (cha != null)
            {
                if (!_loadedChas.ContainsKey(cha.charactorName))
                {
                    _loadedChas.Add(cha.charactorName, cha);
                    _loadedFriends.Add(cha.charactorName, cha);
                }
            }
        }
    }
    private static void LoadAllEnemies()
    {
        UnityEngine.Object[] gos = Resources.LoadAll("Enemies");
        foreach (GameObject go in gos)
        {
            BaseCharactor cha = go.GetComponent<BaseCharactor>();
            if (cha != null)
            {
                if (!_loadedChas.ContainsKey(cha.charactorName))
                {
                    _loadedChas.Add(cha.charactorName, cha);
                    _loadedEnemies.Add(cha.charactorName, cha);
                }
            }
        }
    }

    public static Dictionary<string, BaseCharactor> allHeros
    {
        get
        {
            LoadAll();
            // Returns the live dictionary, so a caller's changes alter the cache itself.
            return _loadedHeros;
        }
    }

    public static Dictionary<string, BaseCharactor> allFriends
    {
        get
        {
            LoadAll();
            return _loadedFriends;
        }
    }

    public static Dictionary<string, BaseCharactor> allEnemies
    {
        get
        {
            LoadAll();
            return _loadedEnemies;
        }
    }

    public static Dictionary<string, BaseCharactor> allChas
    {
        get
        {
            LoadAll();
            return _loadedChas;
        }
    }

    public static BaseCharactor InstantiateHero(HeroEntity heroEntity, Vector3 birthP, CampType camp)
    {
        // heroEntity.heroName must resolve through GetHero; the clone keeps the prefab's rotation
        // and is set up with InitHero for the given camp.
        BaseCharactor cha = GetHero(heroEntity.heroName);
        BaseCharactor clone = null;
        clone = Instantiate(cha, birthP, cha.transform.rotation) as BaseCharactor;
		clone.InitHero(heroEntity, camp);
        return clone;
    }

    public static Dictionary<string, BaseCharactor> loadedHeros
    {
        get
        {
            // Unlike allHeros this does not trigger LoadAll, so it holds only what has been loaded
            // so far.
            return _loadedHeros;
        }
    }

    public static List<BaseCharactor> SortByLevel(Dictionary<string, BaseCharactor> heroMap)
    {
        List<BaseCharactor> copy = new List<BaseCharactor>();
        foreach (KeyValuePair<string, BaseCharactor> kv in heroMap)
        {
            copy.Add(kv.Value);
        }

        // Bubble sort ascending by property.level: each pass carries the smallest remaining level
        // down to index i, and equal levels are never swapped, so they keep dictionary order.
        // Example: levels 3, 1, 2 become 1, 3, 2 after the first pass and 1, 2, 3 after the
        // second.
        for(int i = 0 ; i < copy.Count ; i ++)
        {
			for(int j = copy.Count -1; j > i ; j --)
            {
				if(copy[j].property.level < copy[j-1].property.level)
                {
                    BaseCharactor temp = copy[j];
					copy[j] = copy[j-1];
					copy[j-1] = temp;
                }
            }
        }
        return copy;
    }

    /// <summary>
    /// A new name goes into _loadedChas and either enemies or heroes; an existing name is replaced
    /// and moved to the dictionary isMonster picks, e.g. re-adding a hero with isMonster true moves
    /// it to enemies. _loadedFriends is not updated.
    /// </summary>
    public static void AddHero(BaseCharactor cha , bool isMonster)
    {
        if (!_loadedChas.ContainsKey(cha.charactorName))
        {
            _loadedChas.Add(cha.charactorName, cha);

            if (isMonster)
            {
                _loadedEnemies.Add(cha.charactorName, cha);
            }
            else
            {
                _loadedHeros.Add(cha.charactorName, cha);
            }
        }
        else
        {
            // Removing first lets the Add calls below succeed without a duplicate-key exception.
            if (_loadedEnemies.ContainsKey(cha.charactorName))
            {
                _loadedEnemies.Remove(cha.charactorName);
            }
            if (_loadedHeros.ContainsKey(cha.charactorName))
            {
                _loadedHeros.Remove(cha.charactorName);
            }

            _loadedChas[cha.charactorName] = cha;
            if (isMonster)
            {
                _loadedEnemies.Add(cha.charactorName, cha);
            }
            else
            {
                _loadedHeros.Add(cha.charactorName, cha);
            }

        }
    }
}
