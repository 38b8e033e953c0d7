/*
 * A serializable settings block that emits drifting clouds when its owner calls Update every
 * frame. After an initial delay, it spawns a cloud at random intervals just beyond the left or
 * right screen edge. Each cloud gets a random prefab, velocity, scale and height. Clouds are
 * reused through one list per prefab index, and the arrival callback either deactivates a cloud
 * into the current list or destroys it. Every instantiated cloud is also kept in _allClouds so
 * that colour and depth can be pushed to all of them at once.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CloudFactory
{

    public bool enable = true;

    [Tooltip("云层颜色")]               //屏幕上方云层颜色 (屏幕下方的角度会改变)
    public Color cloudColor = new Color(255, 255, 255, 0.3f);

    [Tooltip("起始方向")]
    public DirectionType fromDirection; //起始方向  屏幕的左边或者右边
    public Cloud[] cloudPres;           //云层预制体
    [Tooltip("发射最小间隔时间")]
    public float emissionMinInteval = 1;//发射最小间隔时间
    [Tooltip("发射最大间隔时间")]
    public float emissionMaxInteval = 5;//发射最大间隔时间
    [Tooltip("发射延迟，即从第一次调用开始后多少秒才发射")]
    public float emissionDelay;         //发射延迟，即从第一次调用开始后多少秒才发射
    [Tooltip("随机速度起始值")]
    public Vector2 randomVelocityFrom = new Vector2(1, 0);  //随机速度起始值
    [Tooltip("随机速度结束值")]
    public Vector2 randomVelocityTo = new Vector2(2, 0);    //随机速度结束值
    [Tooltip("X最小缩放值")]
    public float xMinScale = 1;         //X最小缩放值
    [Tooltip("X最大缩放值")]
    public float xMaxScale = 1;         //X最大缩放值
    [Tooltip("Y最小缩放值")]
    public float yMinScale = 1;         //Y最小缩放值
    [Tooltip("Y最大缩放值")]
    public float yMaxScale = 1;         //Y最大缩放值
    [Tooltip("起始最小屏幕Y轴值")]
    public int minScreenY;
    [Tooltip("起始最大屏幕Y轴值")]
    public int maxScreenY = 640;
    [Tooltip("缓存池大小")]
    public int poolSize = 8;            //云缓存池大小
    [Tooltip("云层离主相机的位置")]
    public int planeDistance = 25;      //云层离主相机的位置

    /// <summary>
    /// This holds the list picked by the latest GetCloudFromPool call, and OnCloudArrive adds
    /// arriving clouds to whichever list it holds at that moment.
    /// </summary>
    private List<Cloud> pool;
    private Dictionary<int, List<Cloud>> cloudMap = new Dictionary<int, List<Cloud>>();
    private float _nextEmissionTime;
    /// <summary>
    /// -1 means not started yet; the first Update stores the start time that the delay is measured
    /// from.
    /// </summary>
    private float _startTime = -1;

    private List<Cloud> _allClouds = new List<Cloud>();

    public void Update()
    {
        if (_startTime < 0)
        {
            _startTime = Time.time;
        }

        if (_startTime + this.emissionDelay > Time.time)
        {
            return;
        }

        // The next emission time is advanced before the enable and velocity checks. While
        // disabled, the timer keeps running and nothing spawns.
        if (_nextEmissionTime < Time.time)
        {
            _nextEmissionTime = Time.time + Random.Range(this.emissionMinInteval, this.emissionMaxInteval);

            if (!this.enable || this.randomVelocityFrom.x == 0 || this.randomVelocityTo.x == 0)
            {
                return;
            }

            Cloud cloud = this.GetCloudFromPool();

            if (cloud != null)
            {
                this.InitCloud(cloud);
                cloud.Move();
            }
        }
    }

    /// <summary>
    /// 立即让所用云当前颜色变成预设的颜色
    /// </summary>
    public void UseColorToAllCloudsImmediately()
    {
        for (int i = 0; i < this._allClouds.Count; i++)
        {
            if (this._allClouds[i] != null)
            {
                this._allClouds[i].color = this.cloudColor;
            }
        }
    }

    /// <summary>
    /// 立即让播用当前云位置变成预设的深度
    /// </summary>
    public void UseDistanceToAllCloudsImmediately()
    {
        for (int i = 0; i < this._allClouds.Count; i++)
        {
            if (this._allClouds[i] != null)
            {
                this._allClouds[i].SetZDistance(this.planeDistance);
            }
        }
    }

    //初始化云数据
    private void InitCloud(Cloud cloud)
    {
        cloud.velocity = new Vector2(
            Random.Range(this.randomVelocityFrom.x, this.randomVelocityTo.x)
            , Random.Range(this.randomVelocityFrom.y, this.randomVelocityTo.y));
        cloud.transform.localScale = new Vector3(Random.Range(this.xMinScale, this.xMaxScale), Random.Range(this.yMinScale, this.yMaxScale), 1);
        // The int Random.Range excludes its maximum, so y ranges from minScreenY to maxScreenY - 1
        // screen pixels.
        int y = Random.Range(this.minScreenY, this.maxScreenY);
        Vector3 pos = Vector3.zero;
        pos.y = y;

        if (this.fromDirection == DirectionType.Left)
        {
            pos.x = 0;
        }
        else
        {
            pos.x = Screen.width;
        }

        // The edge point is converted to world space and then pushed outward by the cloud's width,
        // so the cloud starts beyond the screen edge.
        pos = Camera.main.ScreenToWorldPoint(pos);

        if (this.fromDirection == DirectionType.Left)
        {
            pos.x -= cloud.width;
        }
        else
        {
            pos.x += cloud.width;
        }

        // Depth is set explicitly as the camera's z plus planeDistance.
        pos.z = Camera.main.transform.position.z + this.planeDistance;
        cloud.transform.position = pos;
        cloud.color = this.cloudColor;
        cloud.zDistance = this.planeDistance;
    }

    //从缓存池获取一块云
    private Cloud GetCloudFromPool()
    {
        // The int Random.Range excludes its maximum, so the index always falls inside cloudPres.
        int index = Random.Range(0, cloudPres.Length);

        if (this.cloudMap.ContainsKey(index))
        {
            this.pool = this.cloudMap[index];
        }
        else
        {
            this.pool = new List<Cloud>();
            this.cloudMap.Add(index, this.pool);
        }

        if (this.pool.Count > 0)
        {
            Cloud cloud = this.pool[0];
            this.pool.RemoveAt(0);
            cloud.gameObject.SetActive(true);
            cloud.autoMove = false; //当从缓存池中取出，则实例化出来的自动移动功能将不自动调用
            return cloud;
        }

        // Only new instances register the arrival callback; pooled clouds keep the one they
        // already have.
        Cloud newCloud = GameObject.Instantiate(this.cloudPres[index]);
        //用回调方式来达到优化性能的效果
        newCloud.SetOnArriveEvent(this.OnCloudArrive);
        // Destroyed clouds compare equal to null in Unity and are pruned before the new one is
        // tracked.
        _allClouds.RemoveAll(c => c == null);
        _allClouds.Add(newCloud);
        return newCloud;
    }

    //当一块云层移动停止的事件
    private void OnCloudArrive(Cloud cloud)
    {
        // Once the current list holds more than 8 clouds, arrivals are destroyed; otherwise they
        // are deactivated and kept for reuse.
        if (this.pool.Count > 8)
        {
            GameObject.Destroy(cloud.gameObject);  //要将组件销毁，不然有很多得不到释放
        }
        else
        {
            cloud.gameObject.SetActive(false);
            this.pool.Add(cloud);
        }
    }
}
