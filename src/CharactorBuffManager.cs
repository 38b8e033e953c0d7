/*
 * Holds the buffs active on one character as child objects. It decides whether an incoming buff is
 * rejected, replaces an existing buff of the same name or stacks with it. It sums the property
 * bonuses of all active buffs and clears them all when the character dies. Init must run first,
 * because every other member reads the character it stores.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharactorBuffManager : MonoBehaviour
{
    private BaseCharactor _cha;
    public BaseCharactor charactor
    {
        get
        {
            return _cha;
        }
    }
    public List<BaseBuff> buffs = new List<BaseBuff>();
    /// <summary>
    /// Also subscribes to the character's death so that all buffs are removed when it dies.
    /// </summary>
    public void Init(BaseCharactor cha)
    {
        _cha = cha;
        charactor.AddOnDieEvent(OnDie);
    }

    /// <summary>
    /// Returns the first buff with a matching name, skipping null entries, or null if none matches.
    /// </summary>
    public BaseBuff GetBuffByName(string buffName)
    {
        for (int i = 0; i < buffs.Count;i++ )
        {
            if (buffs[i] != null && buffs[i].buffName == buffName)
            {
                return buffs[i];
            }
        }
        return null;
    }

    public void AddBuff(BaseBuff buff)
    {
        if (buff == null)
        {
            return;
        }
        // Buffs that cannot take hold (invincible or magic-immune target, or a non-positive
        // duration) are removed at once instead of being added.
        if (charactor.invincible || charactor.magicImmunity || buff.timeLength <= 0)
        {
            buff.RemoveSelf();
        }
        else
        {
            if (!charactor.dead)
            {
                BaseBuff oldBuff = null;
                //有旧技能，并且移除旧技能
                int count = 0;
                // Scanning from the end keeps the indices still to visit valid when RemoveAt drops
                // an old buff. A non-stacking buff replaces every same-named buff and receives
                // each one through DoPreBuff first. A stacking buff only hides the tips of the
                // existing copies and counts them.
                for (int i = buffs.Count - 1; i >= 0; i--)
                {
                    if (buff.buffName == buffs[i].buffName)
                    {
                        oldBuff = buffs[i];
						if(oldBuff != null)
						{
                        	count ++;

	                        if (!buff.superposition)
	                        {
	                            buff.DoPreBuff(buffs[i]);
	                            buffs.RemoveAt(i);
	                            oldBuff.RemoveSelf();
	                        }
	                        else
	                        {
								oldBuff.ShowBuffTip (false);
	                        }
						}
                    }
                }
                // Example: with maxSuperpositionCount 3 and three copies already present, the new
                // buff is discarded and the tip of the last copy visited (the lowest index) is
                // shown again. A maximum of 0 means stacking has no limit.
                if (buff.superposition && buff.maxSuperpositionCount > 0 && count >= buff.maxSuperpositionCount)
                {
                    buff.RemoveSelf();
					if(oldBuff != null)
					{
						oldBuff.ShowBuffTip (true);
					}
                    return;
                }
                
                buffs.Add(buff);
                WrapBuff(buff);
                
                // Observers are notified before the buff starts executing.
                charactor.TriggerAddBuffEvent(buff);
                
                buff.StartExecute();

            }
            else
            {
                Destroy(buff.gameObject);
            }
        }
    }
    
    private IEnumerator StartBuff(BaseBuff buff)
    {
        yield return new WaitForEndOfFrame();
        if (buff != null)
        {
            buff.StartExecute();
        }
    }
    
    public void RemoveBuff(BaseBuff buff)
    {
        if (buffs.Contains(buff))
        {
            buffs.Remove(buff);
            // Property values are recomputed only when the buff was actually in the list.
            charactor.property.RefreshFiled();
        }
    }
    private void WrapBuff(BaseBuff buff)
    {
        buff.transform.SetParent(transform);
        // A small negative z offset is added on top of the anchor point and the buff's own offset.
        Vector3 posV3 = new Vector3(0, 0, -0.001f);

        Vector3 pos0 = Vector3.zero;
        if (buff.buffPosition == PositionType.Middle)
        {
            pos0 = charactor.middlePoint.localPosition;
        }
        else if (buff.buffPosition == PositionType.Top)
        {
            pos0 = charactor.headPoint.localPosition;
        }

        if (buff.relationToBodyAniRootScale)
        {
            // Uses only the x scale of the animation root, so the buff is scaled uniformly.
            buff.transform.localScale = Vector3.one * charactor.bodyAniRoot.localScale.x;
        }
        else
        {
            buff.transform.localScale = Vector3.one;
        }

        buff.transform.localPosition = buff.buffOffSet + pos0  + posV3;

        // Gives the buff a reference back to this manager.
        buff.buffManager = this;    
    }

    public virtual PropertyEntity GetPropertyAddition()
	{
		PropertyEntity pEntity = new PropertyEntity ();
		for (int i = 0; i < buffs.Count; i++) 
		{
			if (buffs [i] != null) 
			{
				PropertyEntity e = buffs [i].GetPropertyAddition();
				// Bonuses are summed with PropertyEntity's + operator; with no buffs the result is
				// an empty PropertyEntity.
				pEntity += e;
			}
			
		}
		return pEntity;
	} 

    public void ClearAll()
    {
        for (int i = 0; i < buffs.Count;i++ )
        {
            buffs[i].RemoveSelf();
        }
        buffs.Clear();
        charactor.property.RefreshFiled();
    }

    public void ClearDebuff()
    {
        bool needRefresh = false;
        // Iterating backwards keeps unvisited indices valid if ForceExit takes an entry out of the
        // list. Properties are refreshed only if at least one debuff was found.
        for (int i = buffs.Count - 1; i >= 0; i--)
        {
            if (buffs[i].debuff)
            {
                buffs[i].ForceExit();
                needRefresh = true;
            }
        }
        if (needRefresh)
        {
            charactor.property.RefreshFiled();
        }
    }

    private void OnDie()
    {
        ClearAll();
    }
}
