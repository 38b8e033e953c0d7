/*
 * Sends a staggered volley of wind objects toward the current target, and only one of them
 * damages. Update starts it when the cooldown allows, the owner is AI-controlled and the target is
 * in range. After the skill animation, a coroutine spawns one wind per sizeArray entry, each
 * offset from the owner and delayed by windDealy. Only the wind at damageWindIndex gets the hit
 * callback, which damages, bounces and stuns each enemy it reports.
 */
using UnityEngine;
using System.Collections;

public class GaussWindSkill : ACDChaSkill
{
    public DirectMoveWind windPre;
    public BaseBuff stunBuffPre;

    public StunSkillLevelDataEntity[] levelDatas;

    public int damageWindIndex = 0;
    /// <summary>
    /// Read with the same index as sizeArray, so it needs at least as many entries.
    /// </summary>
    public Vector2[] offSetArray;

    public string windParam = "bool";
    public float windDealy = 0.2f;

    public float[] sizeArray = new float[]
    {0.8f,1,0.8f};

    public float lifeTime;



    void Update()
    {
        if (CanActive() && !cha.playerControl && CharactorUtil.IsValid(cha.currentTarget) && CharactorUtil.InAttackArea(cha, cha.currentTarget))
        {
            Active();
        }
    }

    public void Active()
    {
        if (PlaySkill(DoActive))
        {
            RecordDirectParam("Active");
        }
    }

    void DoActive(bool result)
    {
        if (result && cha.currentTarget != null)
        {
            Move(cha.currentTarget.transform.position - cha.transform.position);
        }
    }

    public void Move(Vector2 direction)
    {
        // Restarting the coroutine stops a volley still being spawned before a new one begins.
        StopAllCoroutines();
        StartCoroutine("DoBeingWind", direction);
    }

    IEnumerator DoBeingWind(Vector2 direction)
    {
        // With three sizes and a windDealy of 0.2, winds launch at 0, 0.2 and 0.4 seconds.
        for (int i = 0; i < sizeArray.Length; i++)
        {
            DirectMoveWind wind = Instantiate<DirectMoveWind>(windPre);
            wind.lifeTime = lifeTime;
            wind.transform.localScale = Vector3.one * sizeArray[i];
            Vector3 pos = (Vector2)cha.transform.position + offSetArray[i];
            pos.z = pos.y;
            wind.transform.position = pos;
            if (damageWindIndex == i)
            {
                // The camp is fixed to Alliance, so the wind reports every character whose camp
                // differs from Alliance.
                wind.Move(direction, CampType.Alliance, OnHit);
            }
            else
            {
                wind.Move(direction, CampType.Alliance, null);
            }
            yield return new WaitForSeconds(windDealy);
        }

    }

    private void OnHit(string targetId)
    {
        // The hit is recorded by target id before the target is resolved.
        RecordDirectParam("OnHit", targetId);
        BaseCharactor target = GameScriptManager.instance.GetCha(targetId);
        if (target != null)
        {

            Hurt(target, levelDatas[level - 1].power);
            target.bodyRoot.UpAndDown();
            BaseBuff buff = Instantiate<BaseBuff>(stunBuffPre);
            buff.destrotyAfterFinished = true;
            // Each hit adds a new stun instance lasting the level's stunTime, destroyed when it
            // finishes.
            buff.timeLength = levelDatas[level - 1].stunTime;
            target.buffManager.AddBuff(buff);
        }
    }

    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return levelDatas;
    }

}
