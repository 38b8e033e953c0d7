/*
 * Builds the main scene's backdrop and fills it with characters and pets from the current archive.
 * Start picks a background prefab from the static override or the archive's scene index and swaps
 * it in. It then starts the Init coroutine. Init spreads its work over several frames: it
 * validates the map, spawns a random number of distinct characters at the birth points and places
 * the archive's pets. Last, it initialises the sign manager. OnHeroPropertyChange keeps spawned
 * heroes in step with later archive changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Syrivel.plugins;

public class MainSceneBgManager : MonoBehaviour
{
    /// <summary>
    /// When set, this prefab is used instead of the archive's scene index.
    /// </summary>
    public static MainSceneBg bg;
    public SignGameManager signManager;
    public List<MainSceneBg> bgs;

    private MainSceneBg currentBg;

    private static MainSceneBgManager _instance;
    public static MainSceneBgManager instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    public int minChaCount = 1;
    public int maxChaCount = 3;
    public List<FriendsHelpPSkill> firendPskillPres = new List<FriendsHelpPSkill>();
    /// <summary>
    /// Characters spawned by Init, searched by name when hero data changes.
    /// </summary>
    private List<BaseCharactor> allChasInScene = new List<BaseCharactor>();

    /// <summary>
    /// Re-initialises only the first spawned character whose name matches the hero.
    /// </summary>
    public void OnHeroPropertyChange(HeroEntity entity)
    {
        for (int i = 0; i < allChasInScene.Count; i++)
        {
            if (allChasInScene[i].charactorName == entity.heroName)
            {
                allChasInScene[i].InitHero(entity, CampType.Alliance);
                break;
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        // With no archive loaded, nothing is built and Init never starts.
        if (GameManager.archive != null)
        {
            currentBg = GetComponentInChildren<MainSceneBg>();
            MainSceneBg newBgPer = null;
            // An index outside bgs, or a null slot, leaves the existing child background in place.
            if (bg == null)
            {
                int bgIndex = GameManager.archive.otherData.bigSecneIndex;
                if (bgIndex >= 0 && bgIndex < bgs.Count && bgs[bgIndex] != null)
                {
                    newBgPer = bgs[bgIndex];
                }
            }
            else
            {
                newBgPer = bg;
            }
            if (newBgPer != null)
            {
                if (currentBg != null)
                {
                    Destroy(currentBg.gameObject);
                }
                // The old background is destroyed before this copy is made, so only one stays
                // under this object.
                MainSceneBg b = (MainSceneBg)Instantiate(newBgPer);
                b.transform.SetParent(this.transform);
                b.transform.position = Vector3.zero;
                b.transform.localScale = Vector3.one;
                currentBg = b;
            }

            if (currentBg != null)
            {
                currentBg.gameObject.SetActive(true);
            }
            HeroResourceManager.LoadAll();

            StartCoroutine("Init");
        }

    }

    IEnumerator Init()
    {
        yield return new WaitForEndOfFrame();
        if (MapGridFactory.instance != null)
        {
            MapGridFactory.instance.ValidateMap();
        }

        yield return new WaitForEndOfFrame();
        // Integer Random.Range excludes its maximum, hence the +1; with 1 and 3 the count is 1, 2
        // or 3.
        int chaCount = Random.Range(minChaCount, maxChaCount + 1);

        //初始化关卡里的角色

        List<BaseCharactor> allChas = GetAllEnableChas();
        for (int i = 0; i < chaCount; i++)
        {
            // Each pick is removed from the candidate list, even a null one, so no character is
            // spawned twice; if candidates run out, the remaining iterations do nothing.
            if (allChas.Count > 0)
            {
                int index = Random.Range(0, allChas.Count);
                BaseCharactor chaPre = allChas[index];
                if (chaPre != null)
                {
                    BaseCharactor newCha = (BaseCharactor)Instantiate(chaPre);
                    for (int j = 0; j < GameManager.archive.heros.Count; j++)
                    {
                        // Characters with no matching archive hero, such as friend prefabs, keep
                        // their prefab data.
                        if (GameManager.archive.heros[j].heroName == chaPre.charactorName)
                        {
                            newCha.InitHero(GameManager.archive.heros[j], CampType.Alliance);
                            break;
                        }
                    }
                    newCha.transform.SetParent(currentBg.transform);
                    // The i-th character takes the i-th birth point, so the background needs at
                    // least maxChaCount points.
                    newCha.transform.position = currentBg.birthPoints[i].position;
                    newCha.healthBar.Hide();
                    allChasInScene.Add(newCha);
                }
                allChas.RemoveAt(index);
            }
        }

        yield return new WaitForEndOfFrame();

        //初始化关卡里的宠物
        for (int i = 0; i < GameManager.archive.pets.Count; i++)
        {
            ABasePet petPre = PetResourceManager.GetPet(GameManager.archive.pets[i]);
            if (petPre != null)
            {
                ABasePet pet = (ABasePet)Instantiate(petPre);
                // Pets cycle through the pet birth points; with 3 points, the fourth pet goes to
                // point 0.
                int index = i % currentBg.petBirthPoints.Length;
                pet.transform.position = currentBg.petBirthPoints[index].position;
            }
        }

        yield return new WaitForEndOfFrame();

        signManager.Init();
    }

    /// <summary>
    /// Collects the prefabs of unlocked archive heroes, plus the friend prefabs of each player
    /// skill the archive owns.
    /// </summary>
    private List<BaseCharactor> GetAllEnableChas()
    {
        List<BaseCharactor> ret = new List<BaseCharactor>();
        for (int i = 0; i < GameManager.archive.heros.Count; i++)
        {
            if (!GameManager.archive.heros[i].locked)
            {
                ret.Add(  HeroResourceManager.GetHero(GameManager.archive.heros[i].heroName)  );
            }
        }

        for (int i = 0; i < firendPskillPres.Count; i++)
        {
            if (GameManager.archive.GetPskill(firendPskillPres[i].skillName) != null)
            {
                for (int j = 0; j < firendPskillPres[i].friendPres.Length; j++)
                {
                    // Duplicates among the friend prefabs are skipped, so a prefab listed by
                    // several skills appears only once.
                    if (!ret.Contains(firendPskillPres[i].friendPres[j]))
                    {
                        ret.Add(firendPskillPres[i].friendPres[j]);
                    }
                }
            }
        }
        return ret;
    }
}
