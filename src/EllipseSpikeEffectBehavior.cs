/*
 * Active starts one coroutine that launches a ring coroutine per ellipse, ellipseInterval apart
 * and without waiting for earlier rings. Each ring draws its spike angles from its own seeded
 * System.Random, so the same seed gives the same layout. Every spike is a RoadBlock placed on the
 * ellipse, and enemies of the camp field inside it are bumped up and reported by id through
 * OnHitEvent.
 */
using Syrivel.plugins;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 以椭圆环状一圈一圈生成荆棘，把碰到的敌人顶起来
/// </summary>
public class EllipseSpikeEffectBehavior : AbstractChaEffectBehavior {

    public int ellipseCount;

    public int[] spikeCounts;

    /// <summary>
    /// 椭圆的间距因子
    /// </summary>
    public float ellipseIntevalFactor = 0.5f;

    public float minEllipseRadiusX;
    public float minEllipseRadiusY;

    [HideInInspector]
    public CampType camp;

    public RoadBlock spkiePre;

    /// <summary>
    /// 荆棘出现的时间
    /// </summary>
    public float spikeShowTime = 1f;
    /// <summary>
    /// 一圈中每个荆棘出现的时间间隔
    /// </summary>
    public float spikeShowInterval=0.1f;


    /// <summary>
    /// 椭圆出现的时间间隔
    /// </summary>
    public float ellipseInterval=0.1f;

    /// <summary>
    /// 同一圈的荆棘是否逐个出现
    /// </summary>
    public bool hasSpikeInterval;

    /// <summary>
    /// 是否产生震动
    /// </summary>
    public bool shakeCamera;
    /// <summary>
    /// 震动时间
    /// </summary>
    public float shakeTime = 0.5f;

    /// <summary>
    /// 击中目标回调
    /// </summary>
    public Action<string> OnHitEvent;


    public void Active(Vector2 pos,int seed) {
        StartCoroutine(DoActiove(pos, seed));
    }
    private IEnumerator DoActiove(Vector2 pos,int seed) {
        if (shakeCamera) {
            MainCameraUtil.instance.ShakeContinue(CameraShakeType.Strong, shakeTime);
        }
        // Rings are capped at spikeCounts.Length, since each ring reads its spike count from that
        // array.
        int count = ellipseCount;
        if(count> spikeCounts.Length) {
            count = spikeCounts.Length;
        }

        System.Random r = new System.Random(seed);

        for (int i = 0; i < count; i++)    {
            // Next(0, 1000) gives each ring a seed from 0 to 999 drawn from the outer generator.
            StartCoroutine(DoCreateEllipse(pos, i, r.Next(0, 1000)));
            yield return new WaitForSeconds(ellipseInterval);
        }

    }

    private IEnumerator DoCreateEllipse(Vector2 pos,int ellipseIndex,int seed) {
        System.Random r = new System.Random(seed);

        yield return new WaitForEndOfFrame();
        // Spikes are evenly spaced: 4 spikes give a step of pi/2. A random start angle rotates the
        // ring, and direction -1 negates every angle, mirroring the ring and reversing the spawn
        // order.
        float angleInteval = Mathf.PI * 2 / spikeCounts[ellipseIndex];
        float addAngle = (float)(r.NextDouble() * Mathf.PI *2);
        int direction = 1;
        if(r.Next(0,2)==1) {
            direction = -1;
        }
        // Radii grow linearly per ring: with factor 0.5, ring 0 uses the minimum radii and ring 2
        // twice them.
        float radiusX = minEllipseRadiusX * (1f + ellipseIndex * ellipseIntevalFactor);
        float radiusY = minEllipseRadiusY * (1f + ellipseIndex * ellipseIntevalFactor);

        for (int i = 0; i < spikeCounts[ellipseIndex]; i++)  {
            CreateSpkie((angleInteval * i + addAngle) * direction, pos, radiusX, radiusY);
            // Without the interval, every spike of a ring appears in the same frame.
            if (hasSpikeInterval) {
                yield return new WaitForSeconds(spikeShowInterval);
            }
        }


    }

    /// <summary>
    /// Places the spike at center plus (xRadius cos, yRadius sin) of the angle, with z copied from
    /// y.
    /// </summary>
    private void CreateSpkie(float angle,Vector2 center,float xRadius,float yRadius) {
        Vector3 v3 = center;
        v3.x += xRadius * Mathf.Cos(angle);
        v3.y += yRadius * Mathf.Sin(angle);
        v3.z = v3.y;

        RoadBlock spike = GameObject.Instantiate<RoadBlock>(spkiePre);
        spike.transform.position = v3;

        spike.Show(spikeShowTime);

        CheckCollision(spike);
    }
    /// <summary>
    /// 检测碰撞的目标，把目标顶起来
    /// </summary>
    /// <param name="spike"></param>
    private void CheckCollision(RoadBlock spike) {
        for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++) {
            BaseCharactor target = GameScriptManager.instance.allChasList[i];
            // Compares against the camp field, not the caster's camp.
            if (CharactorUtil.IsValid(target)&& target.camp!=camp && spike.InSizeArea(target.transform.position)) {
                target.bodyRoot.UpAndDown();
                if (OnHitEvent != null) {
                    OnHitEvent(target.id);
                }
            }
        }
    }
}
