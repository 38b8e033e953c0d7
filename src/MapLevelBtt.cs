/*
 * Button for one level on the world map. Show makes it visible only once the map named by
 * needLevelName is finished, and marks it finished when its own normal mode is cleared. A click
 * stores the level as GameManager's current map and then opens the mission panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class MapLevelBtt : MonoBehaviour, IPointerClickHandler
{
    public SoundData clickSound;

    public string levelName;
    private Transform Bg;

    private Transform finishTip;

    private Animator ani;

    private void Awake()
    {
        // Children are looked up by name; Show checks for a missing "finished" child but not for a
        // missing "Bg".
        Bg = transform.FindChild("Bg");
        finishTip = transform.FindChild("finished");
        ani = GetComponent<Animator>();
    }

    public void Show()
    {
        if (GameManager.archive != null)
        {
            MapTipEntity tip = MapsInfoConfig.GetMapTipEntity(levelName);
            MapLevelEntity mapLevelEntity = null;
            if (GameManager.archive.HasFinishedMap(tip.needLevelName))
            {
                mapLevelEntity =  GameManager.archive.GetLevel(levelName);
                // A missing level record is replaced by a fresh one that is not saved, so an
                // unlocked but unplayed level still shows.
                if(mapLevelEntity == null) {
                    mapLevelEntity = new MapLevelEntity(levelName);
                }
            }
            if (mapLevelEntity != null)
            {
                gameObject.SetActive(true);
                Bg.gameObject.SetActive(true);
                if (finishTip != null)
                {
                    if(mapLevelEntity.normal)
                    {
                        finishTip.gameObject.SetActive(true);
                        Bg.gameObject.SetActive(false);
                    } else {
                        finishTip.gameObject.SetActive(false);
                    }
                        
                }

                if (ani != null)
                {
                    ani.SetTrigger("show");
                }
            }
            else
            {
                // Locked levels stay hidden, except in debug mode, where they are shown anyway.
                if (!GameManager.instance.IsDebug())
                {
                    gameObject.SetActive(false);
                }
                else {
                    gameObject.SetActive(true);
                    if (ani != null)
                    {
                        ani.SetTrigger("show");
                    }
                }
            
            }
            
        }

     }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
    
        MapTipEntity mapTipEntity = MapsInfoConfig.GetMapTipEntity(levelName); 

        GlobalSoundManager.instance.PlaySound(clickSound);
        // The mission panels' Show and NextBttClick read these globals, so they are set before the
        // mission panel opens.
        GameManager.mapName = levelName;
        GameManager.mapNeedPhyPower = mapTipEntity.phyPower;

        GameManager.gameMode = GameMode.SingleBattle;

        MainUIMapPanel.instance.ShowMissionPanel();

    }

}
