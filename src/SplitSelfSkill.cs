/*
 * Character skill that, when its owner dies, replaces the owner with several clones placed around
 * the death spot. OnSetCha hooks Active to the owner's death event. Active picks one position per
 * clone on the walkable grid, and DoActive plays a sound, a shake and an optional birth effect.
 * When the effect exists, the owner and positions travel in its properties and OnFinishBirthEffect
 * builds the clones once it finishes; otherwise CreateAvatar runs at once. CreateAvatar copies
 * camp, auto-destroy and control settings to each clone, slides it out to its position, and then
 * destroys the owner.
 */
using UnityEngine;
using System;

/// <summary>
/// 分身术
/// </summary>
public class SplitSelfSkill : ABaseSkill
{
    public SoundData sound;
    /// <summary>
    /// 分身出现时的特效预制
    /// </summary>
    public NormalEffect birthEffectPre;

    /// <summary>
    /// 分身预制
    /// </summary>
    [Tooltip("分身预制")]
    public BaseCharactor splitChaPre;
    public SplitSelfSkillLevelData[] levelDatas;

    /// <summary>
    /// 分身随机位置离主身X与Y轴最小值
    /// </summary>
    [Tooltip("分身随机位置离主身X与Y轴最小值")]
    public float minDis = 0.3f;

    /// <summary>
    /// 分身随机位置离主身X与Y轴最大值
    /// </summary>
    [Tooltip("分身随机位置离主身X与Y轴最大值")]
    public float maxDis = 0.5f;

    protected override void OnSetCha()
    {
        cha.AddOnDieEvent(Active);
    }

    private void Active()
    {
        if (cha.iSMirroring)
            return; // 分身身上不挂这个东西

        // One position per clone, with the count taken from the 1-based level entry.
        Vector2[] poses = new Vector2[levelDatas[level - 1].count];
        // Random.Range(0, 2) yields 0 or 1, which is mapped to -1 or 1 to pick the starting side
        // on each axis.
        int symbolY = UnityEngine.Random.Range(0, 2);
        if (symbolY == 0)
            symbolY = -1;

        int symbolX = UnityEngine.Random.Range(0, 2);
        if (symbolX == 0)
            symbolX = -1;
        for (int i = 0; i < poses.Length; i++)
        {
            // Example: minDis 0.3, maxDis 0.5, r1 0.4, r2 0.35, x sign 1, y sign -1 and owner at
            // (10, 5) give a first candidate of (10.4, 4.65).
            float r1 = UnityEngine.Random.Range(minDis, maxDis);
            float r2 = UnityEngine.Random.Range(minDis, maxDis);
            Vector2 p = new Vector2(r1 * symbolX, symbolY * r2) + (Vector2)cha.transform.position;
            Syrivel.plugins.GridNode node = Syrivel.plugins.MapGridFactory.instance.GetNode(p);
            // Candidates are tried as (x, y), (x, -y), (-x, y), then (-x, -y). Whichever one
            // succeeds, the signs are adjusted so the next clone starts on the same x side as this
            // one but the opposite y side.
            if (node != null && node.walkable)
                symbolY *= -1;
            else
            {
                p = new Vector2(r1 * symbolX, -symbolY * r2) + (Vector2)cha.transform.position;
                node = Syrivel.plugins.MapGridFactory.instance.GetNode(p);
                if (node == null || !node.walkable)
                {
                    p = new Vector2(-r1 * symbolX, symbolY * r2) + (Vector2)cha.transform.position;
                    node = Syrivel.plugins.MapGridFactory.instance.GetNode(p);
                    if (node != null && node.walkable)
                    {
                        symbolX *= -1;
                        symbolY *= -1;
                    }
                    else
                    {
                        // If no candidate is walkable, this last one is still used and the signs
                        // stay as they were.
                        p = new Vector2(-r1 * symbolX, -symbolY * r2) + (Vector2)cha.transform.position;
                        node = Syrivel.plugins.MapGridFactory.instance.GetNode(p);
                        if (node != null && node.walkable)
                        {
                            symbolX *= -1;
                        }
                    }
                }
            }
            poses[i] = p;
        }
        DoActive(poses);
    }

    private void DoActive(Vector2[] poses)
    {
        // Sets the owner's reborning flag at the start of the split, before the owner is destroyed
        // in CreateAvatar.
        cha.reborning = true;
        GlobalSoundManager.instance.PlaySound(sound);
        cha.Shake(0.2f);
        if (birthEffectPre != null)
        {
            NormalEffect effect = Instantiate(birthEffectPre);
            Vector3 pos = cha.transform.position;
            // z copies y, and the effect is then raised by the local height of the middle or head
            // point, depending on its posType.
            pos.z = pos.y;
            if (effect.posType == EffectPosType.Middle)
            {
                pos += new Vector3(0, cha.middlePoint.transform.localPosition.y);
            }
            else if (effect.posType == EffectPosType.Top)
            {
                pos += new Vector3(0, cha.headPoint.transform.localPosition.y);
            }
            effect.transform.position = pos;
            // The owner and positions travel in the effect's properties because
            // OnFinishBirthEffect receives only the effect.
            effect.properties.Add("cha", cha);
            effect.properties.Add("poses", poses);
            effect.SetOnFinishEvent(OnFinishBirthEffect);
            if (effect.aniEvent != null)
            {
                effect.aniEvent.autoDestrory = true;
            }
            effect.Active();
        }
        else
        {
            CreateAvatar(cha, poses);
        }
    }
    private void OnFinishBirthEffect(NormalEffect normalEffect)
    {
        BaseCharactor cha = (BaseCharactor)normalEffect.properties["cha"];
        Vector2[] poses = (Vector2[])normalEffect.properties["poses"];
        CreateAvatar(cha, poses);
    }

    /// <summary>
    /// 创建分身
    /// </summary>
    /// <param name="cha"></param>
    /// <param name="poses"></param>
    private void CreateAvatar(BaseCharactor cha, Vector2[] poses)
    {
        AutoDestroy autoDestroy = cha.GetComponent<AutoDestroy>(); // 设置了自动消除的话，分身也有同样的属性
        for (int i = 0; i < poses.Length; i++)
        {
            BaseCharactor charactor = GameObject.Instantiate(splitChaPre);
            charactor.camp = cha.camp;
            // Each clone spawns on the owner's position, and SmoothMoveBirth then moves it out to
            // its chosen point.
            charactor.transform.position = cha.transform.position;
            if (autoDestroy != null)
            {
                AutoDestroy des = charactor.gameObject.AddComponent<AutoDestroy>();
                des.time = autoDestroy.time;
                des.fadeoutEffectPre = autoDestroy.fadeoutEffectPre;
                des.fadeOutSound = autoDestroy.fadeOutSound;
            }
            // Clones of a mirror keep the same mirrorOwner.
            if (cha.iSMirroring)
                charactor.mirrorOwner = cha.mirrorOwner;
            charactor.forbidControl = cha.forbidControl; // 引导禁止移动

            SmoothMoveBirth born = charactor.gameObject.AddComponent<SmoothMoveBirth>();
            born.Birth(poses[i]);
            if (FBattleManager.instance != null)
            {
                // Only non-Alliance clones join the current wave's character list, and only when a
                // battle manager exists.
                if (charactor.camp != CampType.Alliance)
                {
                    FBattleManager.instance.waveManager.currentMapWave.allChas.Add(charactor);
                }
            }
        }
        // The owner is destroyed only after every clone exists, since it is the source of the camp
        // and settings read above.
        Destroy(cha.gameObject);
    }

    #region 技能等级
    public override int GetMaxLevel()
    {
        return levelDatas.Length;
    }
    public override object GetLevelData(int level)
    {
        // There is no guard for level 0: levels start at 1 and read index level-1.
        return levelDatas[level - 1];
    }
    public override int CharactorLevelNeed(int level)
    {
        return levelDatas[level - 1].characorLevelNeed;
    }

    [Serializable]
    public class SplitSelfSkillLevelData : BaseLevelData
    {
        public int count;
    }
    #endregion
}
