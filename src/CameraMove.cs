/*
 * Moves the main camera in the XY plane toward target transforms, keeping the depth it had at
 * Start. A timeline coroutine starts entries of data at their startTime offsets, and each entry
 * replaces the move already running. MoveToReadyPoint and MoveToRunPoint stop everything and move
 * straight to one preset point. Each move uses one of three modes: a per-frame lerp, a constant
 * speed, or an accelerating approach that slows near the target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 摄像机移动数据
/// </summary>
[System.Serializable]
public class CameraMoveData
{
    public float startTime;//开始时间
    public Transform point;//移动点位
    public MoveType moveType;//移动类型
    /// <summary>
    /// Fraction of the remaining distance covered per frame in Lerp mode, so the speed of that mode
    /// depends on frame rate.
    /// </summary>
    public float lerpFactor = 0.2f;//移动插值
    public float speed = 1.0f;//移动速度
    public float acceleration = 1.0f;//移动速度加速度
    public float deceleration = 1.0f;//移动速度减速度
}

/// <summary>
/// 摄像机移动类
/// </summary>
public class CameraMove : MonoBehaviour {
    public bool autoPlay;//是否自动播放
    [HideInInspector]
    public CameraMoveData readyData;//准备点的位置数据
    [HideInInspector]
    public CameraMoveData runData;//运行点数据
    private float speed = 0.0f;//移动速度

    //位置数据
    public List<CameraMoveData> data = new List<CameraMoveData>();

    /// <summary>
    /// Overwritten in Start with the main camera's z; every position the moves write keeps this
    /// depth.
    /// </summary>
    private float z = -11f;//摄像机位置z轴
    void Start()
    {
        z = Camera.main.transform.position.z;
        if (autoPlay)
        {
            Begin();
        }
    }

    /// <summary>
    /// 开始播放
    /// </summary>
    public void Begin()
    {
        StartCoroutine("BeginIEnumerator");
    }

    IEnumerator BeginIEnumerator()
    {
        yield return new WaitForEndOfFrame();

        float beginTime = Time.time;
        int _index = 0;

        while (_index < data.Count)
        {
            // Entries start in list order, at most one per frame, and each stops the previous
            // move, so a move that has not reached its point yet is abandoned.
            if (data[_index].startTime + beginTime <= Time.time)
            {
                CameraMoveData _currentData = data[_index];
                _index++;
                //处理移动协成
                StopCoroutine("MoveIEnumerator");
                StartCoroutine("MoveIEnumerator", _currentData);
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// 停止播放
    /// </summary>
    public void Stop()
    {
        // Stops the timeline coroutine as well as the current move.
        StopAllCoroutines();
    }

    /// <summary>
    /// 移动到准备位置
    /// </summary>
    public void MoveToReadyPoint()
    {
        Stop();
        StartCoroutine("MoveIEnumerator", readyData);
    }

    /// <summary>
    /// 移动到运行位置
    /// </summary>
    public void MoveToRunPoint()
    {
        Stop();
        StartCoroutine("MoveIEnumerator", runData);
    }

    /// <summary>
    /// 移动协成
    /// </summary>
    /// <param name="moveData">移动媒介数据</param>
    /// <returns></returns>
    IEnumerator MoveIEnumerator(CameraMoveData moveData)
    {
        yield return new WaitForEndOfFrame();
        // Resets speed for each move, so the accelerating mode always starts from rest.
        speed = 0.0f;

        while (true)
        {
            // Stored as a Vector2, so z is dropped and distance is measured only in the XY plane.
            Vector2 direction = moveData.point.position - Camera.main.transform.position;

            if (moveData.moveType == MoveType.Lerp)
            {
                //每一帧间插值到目标位置
                Vector3 pos = Vector2.Lerp(Camera.main.transform.position, moveData.point.position, moveData.lerpFactor);
                pos.z = z;
                Camera.main.transform.position = pos;

                //判断进入平稳状态不需要再移动了
                if (direction.sqrMagnitude < 0.001f)
                {
                    pos = moveData.point.position;
                    pos.z = z;
                    Camera.main.transform.position = pos;
                    break;
                }
            }
            else if (moveData.moveType == MoveType.Direct)
            {
                //每一帧匀速插值到目标位置
                float moveDis = moveData.speed * Time.deltaTime;

                // When the remaining distance is no more than this frame's step, the camera snaps
                // to the target instead of overshooting; at speed 1 and 60 fps the step is about
                // 0.0167 units.
                if (direction.sqrMagnitude > moveDis * moveDis)
                {
                    Camera.main.transform.Translate(((Vector2)(moveData.point.position - Camera.main.transform.position)).normalized * moveDis);
                }
                else
                {
                    Vector3 pos = moveData.point.position;
                    pos.z = z;
                    Camera.main.transform.position = pos;
                    break;
                }
            }
            else
            {
                //每一帧计算下一阶层运动位置
                speed += Time.deltaTime * moveData.acceleration;
                speed = Mathf.Min(speed, moveData.speed);
                float speed1 = direction.magnitude * moveData.deceleration;
                speed = Mathf.Min(speed, speed1);
                float moveDis = speed * Time.deltaTime;

                if (direction.sqrMagnitude > moveDis * moveDis)
                {
                    Camera.main.transform.Translate(((Vector2)(moveData.point.position - Camera.main.transform.position)).normalized * moveDis);
                }
                else
                {
                    Vector3 pos = moveData.point.position;
                    pos.z = z;
                    Camera.main.transform.position = pos;
                    break;
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }
}
