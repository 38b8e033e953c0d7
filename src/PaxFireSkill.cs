/*
 * Drives a fire-breath attack. When the cooldown allows and the target is in attack range, it
 * plays the fire trigger; on success it starts the flame on the extension and marks the skill
 * active. While active, Update hurts enemies inside the extension's flame boxes for the level's
 * value once per fireDamageInteval, for fireTime seconds after lastSpellTime, and can flash a hurt
 * material on each. Losing control or running out of time both call Stop, which forces the
 * behaviour out of the skill, stops both flame animators, fires the stop trigger and stops the
 * sound.
 */
using UnityEngine;

public class PaxFireSkill : ACDChaSkill
{
    public Material fireHurtMaterial;
    public float materialSwitchTime = 0.1f;

    [Tooltip("喷火的计算时间")]
    public float fireTime = 1;

    [Tooltip("伤害计算时间间隔")]
    public float fireDamageInteval = 0.2f;

    public string fireAniTriggerParam = "fire";
    [Tooltip("打断喷火")]
    public string stopFireAniTriggerParam = "stop";

    public ValueCDSkillLevelData[] levelDatas;

    private PaxFireSkillExtention _fsExtention;

    private bool _isActive;

    /// <summary>
    /// Time of the last damage pass, compared with fireDamageInteval to space hits out.
    /// </summary>
    private float _lasCalculateTime;

    private void Update()
    {
        if (CanActive() && CharactorUtil.IsValid(cha.currentTarget) && CharactorUtil.InAttackArea(cha, cha.currentTarget))
        {
            Active();
        }
        if (_isActive)
        {
            if (!cha.controllable)
            {
                Stop();
            }
            else if (lastSpellTime + fireTime >= Time.time)
            {
                // Example: an interval of 0.2 with a fireTime of 1 allows about five damage passes
                // per breath, each able to hit the same enemy.
                if (_lasCalculateTime + fireDamageInteval < Time.time)
                {
                    CalculateDamage();
                }
            }
            else
            {
                Stop();
            }
        }

    }

    private void Stop()
    {
        cha.behaviour.ForceExitSkill();
        _fsExtention.StopFire();
        cha.bodyAnimator.SetTrigger(stopFireAniTriggerParam);
        _isActive = false;

        StopSound();
    }

    private void Active()
    {
        if (PlayOtherSkill(fireAniTriggerParam, OnFinishSkill))
        {
            RecordDirectParam("Active");
        }
    }

    protected override void OnSetCha()
    {
        base.OnSetCha();
        _fsExtention = cha.GetComponent<PaxFireSkillExtention>();
    }

    private void OnFinishSkill(bool result)
    {
        if (result)
        {
            _fsExtention.Fire();
            _isActive = true;
        }
    }

    private BaseCharactor temp;
    private void CalculateDamage()
    {
        _lasCalculateTime = Time.time;
        for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
        {
            temp = GameScriptManager.instance.allChasList[i];
            if (CharactorUtil.IsValid(temp) && temp.camp != cha.camp && _fsExtention.IsInCollision(temp.transform.position))
            {
                DoDamage(temp);
            }
        }
    }

    private void DoDamage(BaseCharactor target)
    {
        Hurt(target, levelDatas[level - 1].value);

        if (fireHurtMaterial != null)
        {
            EFXManager.instance.SwithMaterial(target, fireHurtMaterial, materialSwitchTime);
        }
    }

    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return levelDatas;
    }
}
