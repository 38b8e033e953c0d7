/*
 * Inspector debug panel for the saved archive. Start copies each hero's level into heroLevels.
 * Ticking refresh writes the edited levels, diamond and phyPower back to GameManager.archive on
 * the next Update. The H key sells bag items matching rarytyList and itemTypeList and then redraws
 * the current bag page. The C key sets a random diamond count.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameDebug : MonoBehaviour
{
    public int[] heroLevels;
    public int diamond;
    public int phyPower;

    public bool refresh = false;

    void Start()
    {
        // Entries for null heroes keep level 0, and Update skips those heroes when writing back.
        heroLevels = new int[GameManager.archive.heros.Count];
        for (int i = 0; i < heroLevels.Length; i++)
        {
            if (GameManager.archive.heros[i] != null)
            {
                heroLevels[i] = GameManager.archive.heros[i].level;
            }
        }
    }

    void OnFinishSell() {
        UIBagItemPanel.instance.UpdateCurrentPage();
    }

    void Update()
    {
        if (refresh)
        {
            refresh = false;
            for (int i = 0; i < heroLevels.Length; i++)
            {
                // Guards against the hero list having shrunk since Start sized heroLevels.
                if (i < GameManager.archive.heros.Count)
                {
                    if (GameManager.archive.heros[i] != null)
                    {
                        GameManager.archive.heros[i].level = heroLevels[i];

                    }
                }
            }
            long olddiamond = GameManager.archive.GetDiamond();
            // Adds the change to record.gd before SetDiamond overwrites the old value; for
            // example, 300 stored and 500 entered adds 200.
            GameManager.archive.otherData.record.gd += diamond - olddiamond;
            GameManager.archive.SetDiamond(diamond);
            GameManager.archive.SetPhyPower(phyPower);
        }
        if (Input.GetKeyDown(KeyCode.H)) {
            UIItemManager.instance.SellItems(rarytyList, itemTypeList, OnFinishSell);
        }
        if (Input.GetKeyDown(KeyCode.C))
        {
            GameManager.archive.diamond = Random.Range(0, 10000000);
        }
    }

    public List<RarityType> rarytyList;
    public List<ItemType> itemTypeList;

    public GameDebug()
    {
        List<RarityType> tmp = new List<RarityType>();
        tmp.Add(RarityType.Common);
        tmp.Add(RarityType.Fine);
        rarytyList = tmp;
    }
}
