/*
 * Performs an area stun for AI-controlled characters. When the cooldown allows and the current
 * target is in attack range, it plays the "stun" animation. On success it spawns a ring effect on
 * the character and gathers enemies inside an ellipse around it. Outside replay mode the target
 * ids are recorded, and after delayTime each target still found takes the level's power times
 * damageMul and gets a copy of the stun buff lasting the level's stunTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AvalonStunSkill : ACDChaSkill
{
    /// <summary>
    /// Hidden from the inspector; scales both the ring visual and the ellipse radii used in
    /// IsInStunRing.
    /// </summary>
    [HideInInspector]
    public float stunRingScale = 1f;
    [HideInInspector]
    public float damageMul = 1f;  

    public float radiusX;
    public float radiusY;

    public StunRingEffect stunRingPre;

    public BaseBuff stunBuff;

    public float delayTime;

    public StunSkillLevelDataEntity[] levelDatas;

    private void Update()
    {
        if (CanActive())
        {
            if ((!cha.playerControl) && CharactorUtil.IsValid(cha.currentTarget) && CharactorUtil.InAttackArea(cha, cha.currentTarget))
            {
                Active();
            }
        }
    }

    private void Active()
    {
        if (PlayOtherSkill("stun", OnFinishStun))
        {
            RecordDirectParam("Active");
        }
    }

    private void OnFinishStun(bool result)
    {
        if (result)
        {
            StunRingEffect ring = Instantiate(stunRingPre);
            ring.transform.SetParent(cha.transform);
            ring.transform.localPosition = Vector3.zero;
            ring.transform.localScale = Vector3.one * stunRingScale;
            AutoDestroy ad = ring.gameObject.AddComponent<AutoDestroy>();
            // The ring removes itself after 3 seconds, whatever delayTime is.
            ad.time = 3f;

            // In replay mode only the ring visual is spawned; target selection and damage are
            // skipped here.
            if (GameVedioManager.instance.mode != GameVedioMode.rePlay)
            {
                List<string> targetIds = new List<string>();
                for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
                {
                    temp = GameScriptManager.instance.allChasList[i];
                    if (temp.camp != cha.camp && CharactorUtil.IsValid(temp) && IsInStunRing(temp.transform.position))
                    {
                        targetIds.Add(temp.id);
                    }
                }

                DoSkill(targetIds.ToArray());
            }
        }
    }

    private bool IsInStunRing(Vector2 pos)
    {
        float offsetX = pos.x - cha.transform.position.x;
        float offsetY = pos.y - cha.transform.position.y;

        // Ellipse test: with radiusX 4, radiusY 2 and scale 1, an enemy 2 across and 1 up gives
        // 0.25 + 0.25 = 0.5 and is inside. Points exactly on the edge count.
        if (Mathf.Pow(offsetX / (radiusX * stunRingScale), 2) + Mathf.Pow(offsetY / (radiusY * stunRingScale), 2) <= 1)
        {
            return true;
        }

        return false;
    }

    private BaseCharactor temp;
    private void DoSkill(string[] targetIds)
    {
        RecordArrayParam("DoSkill", targetIds);
        StartCoroutine(DoTarget(targetIds));
    }


    private IEnumerator DoTarget(string[] targetIds)
    {
        // Damage waits delayTime after the ring appears; ids that GetScript no longer resolves
        // come back null and are skipped.
        yield return new WaitForSeconds(delayTime);

        for (int i = 0; i < targetIds.Length; i++)
        {
            BaseCharactor target = (BaseCharactor)GameScriptManager.instance.GetScript(targetIds[i]);
            if (target != null)
            {
                Hurt(target, levelDatas[level - 1].power * damageMul);
                BaseBuff buff = Instantiate(stunBuff);
                buff.timeLength = levelDatas[level - 1].stunTime;
                target.buffManager.AddBuff(buff);
            }
        }
    }

    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return levelDatas;
    }
}
