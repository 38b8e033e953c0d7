/*
 * For the hero named heroName, this summons a random friendPres ally near the character every cd
 * seconds. It does so only while the character is not player-controlled, not a mirror copy, and
 * has a valid target. A walkable point is found, a birth effect plays there, and when that effect
 * finishes, the ally spawns on the wearer's camp with an AutoDestroy set to lifeTime.
 */
using System.Collections;
using UnityEngine;

public class GaussItemEffect : AEffect
{
    public string heroName = "Gauss_hero";
    public BaseCharactor[] friendPres;
    public NormalEffect birthEffectPre;
    public NormalEffect fadeOutEffectPre;
    public float cd;
    public float lifeTime;
    public Vector2 range;
    public bool playDieAni;
    private float _nextTime;
    private bool _active;
    protected override void OnSetCha(BaseCharactor charactor)
    {
        base.OnSetCha(charactor);
        if(cha.charactorName == heroName)
        {
            _active = true;
        }
    }

    void Update()
    {
        if(!ban && _active && GameVedioManager.instance.mode != GameVedioMode.rePlay && _nextTime < Time.time && GameManager.instance != null && CharactorUtil.IsValid(cha) && !cha.iSMirroring && !cha.playerControl && cha.controllable && CharactorUtil.IsValid(cha.currentTarget))
        {
            BeginActive();
        }
    }

    private void BeginActive()
    {
        // The cooldown starts only if the behaviour accepts the skill through SkillOnce; otherwise
        // Update tries again on the next frame.
        if (cha.behaviour.SkillOnce())
        {
            _nextTime = Time.time + cd;
            StartCoroutine("DoExecute");
        }
    }

    private IEnumerator DoExecute()
    {
        while(true)
        {
            // Picks a random point within plus or minus range of the character, and retries once
            // per frame until the map grid reports a walkable node.
            Vector2 pos = new Vector2(Random.Range(-range.x, range.x), Random.Range(-range.y, range.y)) + (Vector2)cha.transform.position;
            Syrivel.plugins.GridNode node = Syrivel.plugins.MapGridFactory.instance.GetNode(pos);
            if (node != null && node.walkable)
            {
                Active(pos);
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    private void Active(Vector2 pos)
    {
        RecordDirectParam("Active", new object[] { pos });
        NormalEffect normalE = GameObject.Instantiate(birthEffectPre);
        Vector3 p = pos;
        p.z = p.y;
        normalE.transform.position = p;
        // The position is stored in the effect's properties, so OnFinishEffect can spawn the ally
        // where the birth effect played.
        normalE.properties.Add("pos", pos);
        normalE.SetOnFinishEvent(OnFinishEffect);
        normalE.Active();
    }

    private void OnFinishEffect(NormalEffect effect)
    {
        Vector2 pos = (Vector2)effect.properties["pos"];
        BaseCharactor friend = GameObject.Instantiate(friendPres[Random.Range(0, friendPres.Length)]);
        friend.camp = cha.camp;
        Vector3 p = pos;
        p.z = p.y;
        friend.transform.position = p;
        friend.enableCharactor = true;
        friend.mirrorOwner = cha;
        AutoDestroy ad = friend.gameObject.AddComponent<AutoDestroy>();
        // AutoDestroy gets lifeTime, the fade-out prefab and the die-animation flag, which it uses
        // to remove the ally later.
        ad.time = this.lifeTime;
        ad.fadeoutEffectPre = fadeOutEffectPre;
        ad.playDieAni = this.playDieAni;
    }
}
