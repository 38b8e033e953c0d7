using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The current pet in a map battle: it runs to the drops on the ground and picks them up as a tap
/// does, and otherwise keeps near the heroes. Equipment it picks up is sold or broken down by the
/// bag's pet setting (otherData.petStatus: 1 sell, 2 break down, 0 keep), with the bag manager's
/// filter. Outside a battle it does nothing.
/// </summary>
public class PetAI : MonoBehaviour
{
    public float pickUpDistance = 0.1f;
    public float followDistance = 2f;

    private ABasePet _pet;
    private BaseItem _target;
    // Items left on the ground because the bag was full; the pet does not go back for them.
    private List<BaseItem> _leftItems = new List<BaseItem>();

    void Awake()
    {
        _pet = GetComponent<ABasePet>();
    }

    void Update()
    {
        if (FBattleManager.instance == null)
        {
            return;
        }
        if (_target == null || !FBattleManager.instance.allDropItems.Contains(_target))
        {
            _target = null;
            float best = float.MaxValue;
            foreach (BaseItem bi in FBattleManager.instance.allDropItems)
            {
                if (bi != null && !_leftItems.Contains(bi) && Distance(bi.transform) < best)
                {
                    best = Distance(bi.transform);
                    _target = bi;
                }
            }
            if (_target != null)
            {
                _pet.RunTo(_target.transform.position);
            }
        }
        if (_target != null)
        {
            if (Distance(_target.transform) < pickUpDistance)
            {
                PickUp(_target);
                _target = null;
            }
            return;
        }
        foreach (BaseCharactor hero in FBattleManager.instance.heros)
        {
            if (hero != null && !hero.dead)
            {
                if (Distance(hero.transform) > followDistance)
                {
                    _pet.RunTo(hero.transform.position);
                }
                return;
            }
        }
    }

    float Distance(Transform t)
    {
        return Vector2.Distance(t.position, transform.position);
    }

    void PickUp(BaseItem bi)
    {
        ItemEntity item = new ItemEntity(bi);
        item.SetCount(bi.count);
        if (!Sell(item) && !Decompose(item) && !GameManager.archive.bag.AddItem(item))
        {
            _leftItems.Add(bi);
            FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(FBattleManager.instance.bagFullTipKey), FrameTipIcon.Embarrassed);
            return;
        }
        _pet.Skill();
        GlobalSoundManager.instance.PlaySound(ItemInitUtil.initSet.pickUpSound);
        FBattleManager.instance.allDropItems.Remove(bi);
        Destroy(bi.gameObject);
        FUIRoot.instance.bagPanel.UpdateCurrentPage();
    }

    // The filter UIBagManagerPanel's sell and break-down share.
    bool Chosen(ItemEntity item, int petStatus)
    {
        return GameManager.archive.otherData.petStatus == petStatus && item.itemPre != null && item.itemPre.IsEquipment && !item.locked && !item.itemPre.isSuit && GameManager.archive.otherData.lastSellSets.Contains(item.GetRarity());
    }

    bool Sell(ItemEntity item)
    {
        if (!Chosen(item, 1))
        {
            return false;
        }
        GameManager.archive.AddGold(item.cost);
        return true;
    }

    // Paid and made as UIBagManagerPanel.DoDecompose does; short of gold or of two free slots, the
    // item is kept.
    bool Decompose(ItemEntity item)
    {
        if (!Chosen(item, 2) || !GameManager.archive.bag.HasSpace(2))
        {
            return false;
        }
        int cost = DecomposeConfigUtil.config.GetCost(item);
        if (GameManager.archive.GetGold() < cost)
        {
            return false;
        }
        int diamond = 0;
        List<ItemEntity> list = null;
        if (item.GetRarity() == RarityType.Legend)
        {
            list = DecomposeConfigUtil.config.DecomposeLegend(item, out diamond);
        }
        else
        {
            list = new List<ItemEntity>();
            for (int k = 0; k < 3; k++)
            {
                ItemEntity newItem = DecomposeConfigUtil.config.CalDecomposeItem(item, false);
                if (newItem != null)
                {
                    list.Add(newItem);
                }
            }
            diamond = DecomposeConfigUtil.config.CalDiamond(item, false);
        }
        for (int m = 0; m < list.Count; m++)
        {
            GameManager.archive.bag.AddItem(list[m]);
        }
        GameManager.archive.AddDiamond(diamond);
        GameManager.archive.otherData.record.decompose++;
        GameManager.archive.AddGold(-cost);
        return true;
    }
}
