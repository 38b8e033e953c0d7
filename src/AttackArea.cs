/*
 * Narrows the owner's enemies to those that pass CharactorUtil.IsValid and that
 * CharactorUtil.IsFront places in front of the owner.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackArea : ABaseAttackArea
{

    public List<BaseCharactor> GetFrontEnimies()
    {
        List<BaseCharactor> chaList = new List<BaseCharactor>();
        for (int i = 0; i < enimies.Count; i++)
        {
            if (CharactorUtil.IsValid(enimies[i]))
            {
                if (CharactorUtil.IsFront(charactor, enimies[i]))
                {
                    chaList.Add(enimies[i]);
                }
            }
        }
        return chaList;
    }
}
