/*
 * A singleton attached to the main camera. Awake sets the orthographic size from the screen aspect
 * ratio. Every shake variant goes through the three-argument Shake, which refuses to start while
 * MainCameraMove is running and otherwise starts a coroutine. The coroutine moves the camera's y
 * along a sine wave and then restores the position that was captured once, on the first shake.
 */
using System.Collections;
using UnityEngine;

public class MainCameraUtil : MonoBehaviour
{
    public const float cameraNormalSize = 2.4f;
    public const float cameraIpadSize = 3.0f;

    public float maxY = 0.1f;
    public float shakeTime = 1;   
    /// <summary>
    ///时间速度 
    /// </summary>
    [Tooltip("时间速度")]
    public float timeSpeed = 70;

    private Vector3 _originalPos;
    private bool _init;

    private static MainCameraUtil _instance;
    public static MainCameraUtil instance
    {
        get
        {
            return _instance;
        }
    }
    void Awake()
    {
        _instance = this;
        // Ratios up to 1.5 use the larger size: 4:3 (1.33) gets 3.0 and 16:9 (1.78) gets 2.4.
        float ratio = (float)Screen.width / (float)Screen.height;

        if (ratio <= 1.5f)
        {
            Camera.main.orthographicSize = cameraIpadSize;
        }
        else
        {
            Camera.main.orthographicSize = cameraNormalSize;
        }
    }

    /// <summary>
    /// 标准震动
    /// </summary>
    public void Shake(CameraShakeType shakeType)
    {
        this.Shake(shakeType, 0, 1);
    }

    /// <summary>
    /// 持续震动
    /// </summary>
    public void ShakeContinue(CameraShakeType shakeType, float continueTime)
    {
        this.Shake(shakeType, continueTime, 1);
    }

    /// <summary>
    /// 用正弦波的频率倍数，做震动效果
    /// </summary>
    public void ShakeWithfrequencyMul(CameraShakeType shakeType, float frequencyMul)
    {
        this.Shake(shakeType, 0, frequencyMul);
    }

    /// <summary>
    /// 想持续震动，并且持续会结束后，渐渐淡出震动效果
    /// </summary>
    public void Shake(CameraShakeType shakeType, float continueTime, float frequencyMul)
    {
        if (MainCameraMove.instance != null && MainCameraMove.instance.running)
        {
            Debug.Log("主相机正在移动中，不可调用抖动函数");
            return;
        }

        // A negative continuation time is clamped to 0, so a standard shake lasts only shakeTime.
        if (continueTime < 0) continueTime = 0;
        this.StartCoroutine(this.ContinueShakeIEnumerator(shakeType, continueTime, frequencyMul));
    }

    //持续震动的协程
    IEnumerator ContinueShakeIEnumerator(CameraShakeType shakeType, float continueTime, float frequencyMul)
    {
        this.Init();
        // Middle scales both the duration and the amplitude by 0.8 and Strong by 1.2; any other
        // type keeps 1.
        float shakeTypeMul = 1f;

        if (shakeType == CameraShakeType.Middle)
        {
            shakeTypeMul = 0.8f;
        }
        else if (shakeType == CameraShakeType.Strong)
        {
            shakeTypeMul = 1.2f;
        }

        yield return new WaitForEndOfFrame();//等待动画加近动画队列

        float startTime = Time.time;
        // _originalPos is captured only once, so later camera moves are not picked up, and each
        // shake restores the first captured position.
        Vector3 pos = this._originalPos;
        float scaleMul = 1;
        float t = 0;
        float shakeTimeLength = this.shakeTime;
        shakeTimeLength *= shakeTypeMul;

        // The total length is shakeTime times the type multiplier plus continueTime: shakeTime 1,
        // Strong and continueTime 2 give 3.2 seconds.
        while (startTime + shakeTimeLength + continueTime > Time.time)
        {
            t = Time.time - startTime;    //根据当前的时间戳，获取当前用了多少时间

            //让主相机按照正弦函数平滑的抖动
            pos.y = (Mathf.Sin(t * this.timeSpeed * frequencyMul) * scaleMul) * scaleMul * this.maxY * shakeTypeMul + this._originalPos.y;
            pos.z = this._originalPos.z;
            Camera.main.transform.position = pos;
            yield return new WaitForEndOfFrame();

            //当加上持续时间之后才开始自然结束震动(即开始往y轴中心点靠近)
            if (startTime + continueTime < Time.time)
            {
                // After the continuation phase, scaleMul falls linearly. With a 1.2 s shake and a
                // 2 s continuation, it is 1 - 1.2/3.2 = 0.625 at the end, not 0, and the line
                // after the loop snaps the camera back.
                scaleMul = (Time.time - startTime - continueTime) / (shakeTimeLength + continueTime);
                scaleMul = 1f - scaleMul;
            }
            else
            {
                scaleMul = 1;
            }
        }
        Camera.main.transform.position = this._originalPos;
    }
    private void Init()
    {
        // Only the first call records the position; later calls keep it.
        if (!this._init)
        {
            this._originalPos = Camera.main.transform.position;
            this._init = true;
        }
    }
}
