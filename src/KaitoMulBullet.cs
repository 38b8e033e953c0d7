/*
 * Runs a bouncing projectile: it flies to a character looked up by id and deals damage on arrival.
 * While bounces remain, it fires itself again at a random other valid enemy inside an ellipse
 * around the character just hit. Each hit lowers damage by damageDecreasingPercent and uses up one
 * count. The object is destroyed when count runs out, when no enemy is in range, or when the
 * target is gone. The spawning code fills in all the hidden fields, including the camp used to
 * tell enemies apart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KaitoMulBullet : MonoBehaviour
{
    [HideInInspector]
    public Vector2 radius;
    [HideInInspector]
    public float damage;
    [HideInInspector]
    public int count;
    [HideInInspector]
    public float damageDecreasingPercent;
    [HideInInspector]
    public CampType camp;

    [HideInInspector]
    public HurtType hurtType;
    [HideInInspector]
    public BaseCharactor from;
    [HideInInspector]
    public KaitoMulAttackSkill kaitoSkill;
    [HideInInspector]
    public bool isNormalAttack = false;

    public float speed;
    private BaseCharactor _target;
    private Vector3 _toPos;

    public SoundData[] attackClotheArmors;
    public SoundData[] attackPlateArmors;



    public void Fire(string targetId)
    {
        gameObject.SetActive(true);
        // Each bounce calls Fire again on the same object, starting a new MoveTo from wherever the
        // bullet now is.
        StartCoroutine(MoveTo(targetId));
    }

    void OnHit(BaseCharactor target)
    {
        if (target == null)
        {
            Destroy(gameObject);
        }
        else
        {
            if (GlobalSoundManager.instance != null)
            {
                SoundData sd = null;
                if (target.armorType == ArmorType.ClothArmor)
                {
                    if (attackClotheArmors.Length > 0)
                    {
                        sd = attackClotheArmors[Random.Range(0, attackClotheArmors.Length)];
                    }
                }
                else
                {
                    if (attackPlateArmors.Length > 0)
                    {
                        sd = attackPlateArmors[Random.Range(0, attackPlateArmors.Length)];
                    }
                }
                GlobalSoundManager.instance.PlaySound(sd);
            }
            HurtData data = new HurtData();
            data.hurtType = hurtType;
            if (isNormalAttack)
            {
                data.fromType = HurtFromType.NormalAttack;
            }
            else
            {
                data.fromType = HurtFromType.ChaSkill;
                data.skill = kaitoSkill;
            }
            data.to = target;
            data.from = from;
            data.showBloodEXF = true;
            data.skill = kaitoSkill;
            if (target.transform.position.x > transform.position.x)
            {
                // Direction is Left when the target lies to the bullet's right.
                data.direction = DirectionType.Left;
            }
            else
            {
                data.direction = DirectionType.Right;
            }
            // The reduction applies before every hit, the first included: damage 100 with 20
            // percent deals 80, then 64, then 51.2.
            damage = damage * (1 - damageDecreasingPercent / 100);
            damage = damage < 0 ? 0 : damage;
            // count is spent once per hit, so count 3 strikes at most three targets.
            count--;
            data.point = damage;
            if (data.point < 0)
                data.point = 1;
            // Magic immunity always misses; otherwise magicDodge is a percent, and a roll at or
            // under it misses.
            if (target.magicImmunity || Random.Range(0, 100.0f) <= target.property.magicDodge)
            {
                data.miss = true;
            }
            CharactorUtil.CalculateHurtData(data);
            CharactorUtil.Hurt(data);
            if (count > 0)
            {
                List<string> validId = new List<string>();
                for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
                {
                    BaseCharactor cha = GameScriptManager.instance.allChasList[i];
                    // Excludes the character just hit, so a bounce never goes straight back to it.
                    if (cha != target && CharactorUtil.IsValid(cha))
                    {
                        if (cha.camp != camp)
                        {
                            float disX = cha.transform.position.x - target.transform.position.x;
                            float disY = cha.transform.position.y - target.transform.position.y;
                            // Ellipse test: with radius (2, 1), a character 1 to the side and 0.5
                            // above gives 0.25 + 0.25 = 0.5, which is inside the range.
                            float disSqr = (disX * disX) / (radius.x * radius.x) + disY * disY / (radius.y * radius.y);
                            if (disSqr <= 1)
                            {
                                validId.Add(cha.id);
                            }
                        }
                    }
                }


                if (validId.Count > 0)
                {
                    Fire(validId[Random.Range(0, validId.Count)]);
                }
                else
                {
                    Destroy(gameObject);
                }
            }
            else
            {
                Destroy(gameObject);
            }



        }
    }

    IEnumerator MoveTo(string targetId)
    {
        _target = GameScriptManager.instance.GetCha(targetId);
        if (_target != null)
        {
            // Waits one frame before the first step; the loop ends once the remaining distance is
            // under one frame's travel.
            yield return new WaitForEndOfFrame();
            Vector3 direction = targetPos - transform.position;
            while (direction.sqrMagnitude > Mathf.Pow(speed * Time.deltaTime, 2))
            {
                transform.position = transform.position + direction.normalized * speed * Time.deltaTime;
                direction = targetPos - transform.position;
                yield return new WaitForEndOfFrame();
            }
            OnHit(_target);
        }
    }

    private Vector3 targetPos
    {
        get
        {
            if (_target != null)
            {
                // Caches the target's middle point, so the bullet keeps heading to the last known
                // spot once the target reads as null.
                _toPos = _target.middlePoint.position;
            }
            return _toPos;
        }
    }
}
