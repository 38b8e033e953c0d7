/*
 * Summons allied copies around the caster when its current target comes close. Update drops dead
 * brothers and, while under the cap, starts the skill animation. The animation's finish callback
 * launches DoCallBrother, which picks a walkable point for each summon and calls DoCreate.
 * DoCreate plays a birth effect that carries the spawn point in its properties. OnFinishBirth
 * reads that point back, creates the brother and adds it to _brothers, the list Update counts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 召唤兄弟技能，使用该技能，会在所站位置周围召唤出一个兄弟，
/// </summary>
public class CallBrotherSkill : ACDChaSkill
{
    public float targetCheckDis = 2f;
    public Vector2 birthSize;//出生区域,该区域为一个正方形区域
    public float callInterval = 0.2f;//召唤兄弟时间间隔

    public BaseCharactor brotherPre;
    public NormalEffect birthEffectPre;
    public int maxBrotherCount = 30;

    public CallBrotherSkillLevelData[] levelDatas;

    private List<BaseCharactor> _brothers = new List<BaseCharactor>();

    void Update()
    {
        // Pruning first stops destroyed or dead brothers from counting against maxBrotherCount.
        this._brothers.RemoveAll(o => o == null || o.dead);
        if (this._brothers.Count <= this.maxBrotherCount)
        {
            // Distances are compared squared. With targetCheckDis 2 the squared distance must be
            // below 4, which means the target must be under 2 world units away.
            if (this.CanActive() && this.cha.currentTarget.IsValid() && Vector2.SqrMagnitude(this.cha.transform.position - this.cha.currentTarget.transform.position) < this.targetCheckDis * this.targetCheckDis)
            {
                this.Active();
            }
        }
    }

    private void Active()
    {
        if (this.PlaySkill(this.OnFinishSkill))
        {
            RecordDirectParam("Active");
        }
    }

    private void OnFinishSkill(bool result)
    {
        if (result && GameVedioManager.instance.mode != GameVedioMode.rePlay)
        {
            // Stopping before starting keeps only one spawn sequence running, so a second finish
            // callback does not interleave two sequences. In replay mode nothing is spawned here.
            this.StopCoroutine("DoCallBrother");
            this.StartCoroutine("DoCallBrother");
        }
    }

    IEnumerator DoCallBrother()
    {
        yield return new WaitForEndOfFrame();

        // level is 1-based, so level 1 reads levelDatas[0]. With count 2 and callInterval 0.2, the
        // second summon starts 0.2 s after the first, plus any retry frames.
        for (int i = 0; i < this.levelDatas[this.level - 1].count; i++)
        {

            Vector3 pos = Vector3.zero;


            // Positions are retried until a walkable grid node is found, waiting a frame after
            // each miss.
            while (true)
            {
                // The offset is uniform within ±birthSize.x and ±birthSize.y around the caster, so
                // birthSize (1, 0.5) gives a 2 by 1 area.
                pos = new Vector3(Random.Range(-this.birthSize.x, this.birthSize.x), Random.Range(-this.birthSize.y, this.birthSize.y), 0) + this.cha.transform.position;
                var node = Syrivel.plugins.MapGridFactory.instance.GetNode(pos);
                if (node != null && node.walkable)
                {
                    break;
                }

                yield return null;
            }
            


            this.DoCreate(pos);

            yield return new WaitForSeconds(this.callInterval);
        }
    }

    private void DoCreate(Vector2 pos)
    {
        RecordDirectParam("DoCreate", pos);
        NormalEffect effect = Instantiate(this.birthEffectPre);
        effect.transform.position = pos;
        effect.SetOnFinishEvent(this.OnFinishBirth);
        // The spawn point travels with the effect because OnFinishBirth receives only the effect
        // and must recover the point from it.
        effect.properties.Add("pos", pos);
        effect.Active();
    }


    private void OnFinishBirth(NormalEffect be)
    {
        Vector2 pos = (Vector2)be.properties["pos"];
        BaseCharactor bro = Instantiate(this.brotherPre);
        bro.isCallUnit = true;
        bro.enableCharactor = true;
        bro.camp = this.cha.camp;
        bro.property.level = this.levelDatas[this.level - 1].level;
        Vector3 parentPos = pos;
        // Positions are 2D, and z takes the y value, the same way the effect classes here derive z
        // from y.
        parentPos.z = pos.y;
        bro.transform.position = parentPos;

        this._brothers.Add(bro);
        // Brothers of any camp other than Alliance are also added to the current map wave's
        // character list, but only when a battle manager exists.
        if (this.cha.camp != CampType.Alliance && FBattleManager.instance != null)
        {
            FBattleManager.instance.waveManager.currentMapWave.allChas.Add(bro);
        }
    }

    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return this.levelDatas;
    }

    [System.Serializable]
    public class CallBrotherSkillLevelData : BaseCDSkillLevelData
    {
        public int count;// 召唤兄弟次数，比如该值为2时，则在使用该技能时，将会召唤兄弟两次，每次召唤都会召唤出一个兄弟
        public int level;//该兄弟的等级
    }
}
