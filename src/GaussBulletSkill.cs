/*
 * Replaces the owner's normal-attack bullets with a random mix of fire and ice bullets. When the
 * skill already has a level at Start, it builds one pool per bullet type and installs a bullet
 * proxy and an after-attack hook. Outside replay it also reseeds the random source. When a normal
 * attack reports the bullet name, a fire hit adds extra damage and an ice hit applies a slow buff.
 */
using UnityEngine;
using System;

public class GaussBulletSkill : ABaseSkill
{
    [Serializable]
    public class GaussBulletSkillLevelData : BaseLevelData
    {
        public int fireDamage;

        public float iceSlowAttackPercent;//冰弹冰的减速百分比
        public float iceSlowMovePercent;
    }
    public BaseBullet fireBullet;
    public BaseBullet iceBullet;
    public IceSlowDownBuff iceBuffPre;

    public float slowTime;

    public GaussBulletSkillLevelData[] levelDatas;

    private BulletPool fireBulletPool;
    private BulletPool iceBullectPool;

    private System.Random r;

    private System.Random ran
    {
        get
        {
            if (r == null)
            {
                // This seed is used only when SetSeed has not yet run, for example when Start
                // skips seeding in replay mode.
                r = new System.Random(UnityEngine.Random.Range(0, 100));
            }
            return r;
        }
    }
    void Start()
    {
        // Pools and hooks are installed only when the skill has a level at this point. A level
        // gained later does not install them.
        if (level > 0)
        {
            fireBulletPool = new BulletPool();
            fireBulletPool.bulletPre = fireBullet;

            iceBullectPool = new BulletPool();
            iceBullectPool.bulletPre = iceBullet;

            cha.AddOnAfterAttackEvent(OnAfterAttack);

            cha.SetGetBulletProxy(OnGetBullet);

            if (GameVedioManager.instance.mode != GameVedioMode.rePlay)
            {
                SetSeed(UnityEngine.Random.Range(0, 100));
            }
        }
    }

    BaseBullet OnGetBullet()
    {
        // Next(0, 2) returns 0 or 1, so fire and ice are each picked about half the time.
        int i = ran.Next(0, 2);
        if (i == 1)
        {
            return fireBulletPool.GetBullet();
        }
        else
        {
            return iceBullectPool.GetBullet();
        }
    }

    private void OnAfterAttack(HurtData hd)
    {
        if (hd.fromType == HurtFromType.NormalAttack)
        {
            // The hit's message holds the bullet name, which is how each hit is traced back to its
            // bullet type.
            if (hd.msg == iceBullet.bulletName)
            {
                AddIceBuff(hd.to);
            }
            else if (hd.msg == fireBullet.bulletName)
            {
                Hurt(hd.to, levelDatas[level - 1].fireDamage);
            }
        }
    }

    private void AddIceBuff(BaseCharactor target)
    {
        if (target != null && !target.dead)
        {
            IceSlowDownBuff buff = Instantiate<IceSlowDownBuff>(iceBuffPre);
            buff.noBaseSlow = true;
            buff.timeLength = slowTime;
            // The buff stores slows as negative percents, so an iceSlowAttackPercent of 30 becomes
            // -30.
            buff.property.attackSpeedPercent = -levelDatas[level - 1].iceSlowAttackPercent;//减速为负
            buff.property.moveSpeedPercent = -levelDatas[level - 1].iceSlowMovePercent;
            target.buffManager.AddBuff(buff);
        }
    }


    protected override void OnSetCha()
    {
        base.OnSetCha();
    }

    private void SetSeed(int seed)
    {
        // The seed is recorded before it is applied. A System.Random built from the same seed
        // yields the same fire/ice sequence.
        RecordDirectParam("SetSeed", seed);
        r = new System.Random(seed);
    }

    public override int GetMaxLevel()
    {
        return levelDatas.Length;
    }

    public override object GetLevelData(int level)
    {
        return levelDatas[level - 1];
    }

    public override int CharactorLevelNeed(int level)
    {
        return levelDatas[level - 1].characorLevelNeed;
    }

    protected override void OnDestroy()
    {
        // Both pools are created together in Start, so checking one is enough.
        if (fireBulletPool != null)
        {
            fireBulletPool.ClearAll();
            iceBullectPool.ClearAll();
        }
        base.OnDestroy();
    }
}
