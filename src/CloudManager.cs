/*
 * A MonoBehaviour that drives a set of CloudFactory objects from its own Update. Awake applies the
 * global colour and distance to clouds already placed as children. Each frame, the global values
 * are pushed into every factory before it is ticked, so the override is in place before emission.
 * While the immediate flags are set, the current colour and plane distance are also reapplied to
 * every cloud the factories have spawned.
 */
using UnityEngine;
/// <summary>
/// 云层管理类 
/// 
/// 由多个CloudFactory对象组成一个该管理类对象
/// </summary>

public class CloudManager : MonoBehaviour
{
    [Tooltip("是否使用全局颜色")]
    public bool useGlobalColor = false; //是否使用全局颜色设置，用于测试

    [Tooltip("是否使用全局位移")]
    public bool useGlobalDis = false;  //是否使用全局位移，用于测试

    [Tooltip("全局颜色")] 
    public Color globalColor = Color.white;
    public int planeDistance = 45;

    [Tooltip("是否立即使用颜色")]
    public bool useColorImmediately = false;
    public bool usePlaneDistanceImmediately = false;

    public CloudFactory[] cloudFactories;

    private void Awake()
    {
        // (测试功能)将自己已经添加的所有云层取出来
        var clouds = this.GetComponentsInChildren<Cloud>();
        for (var i = 0; i < clouds.Length; i++)
        {
            // 统一颜色
            if (this.useGlobalColor)
            {
                clouds[i].color = this.globalColor;
            }
            // 统一距离
            if (this.useGlobalDis)
            {
                clouds[i].zDistance = this.planeDistance;
            }
        }
    }

    void Update()
    {
        // Null entries in cloudFactories are skipped.
        for (var i = 0; i < this.cloudFactories.Length; i++)
        {
            if (this.cloudFactories[i] != null)
            {
                if (this.useGlobalColor)
                {
                    this.cloudFactories[i].cloudColor = this.globalColor;
                }
                if (this.useGlobalDis)
                {
                    this.cloudFactories[i].planeDistance = this.planeDistance;
                }
                cloudFactories[i].Update();
            }
        }

        // 立即设置云颜色
        if (this.useColorImmediately)
        {
            for (int i = 0; i < this.cloudFactories.Length; i++)
            {
                if (this.cloudFactories[i] != null)
                {
                    this.cloudFactories[i].UseColorToAllCloudsImmediately();
                }
            }
        }

        // 立即设置云位置
        if (this.usePlaneDistanceImmediately)
        {
            // This copies the manager's planeDistance into each factory even when useGlobalDis is
            // off, and repeats every frame while the flag is set.
            for (var i = 0; i < this.cloudFactories.Length; i++)
            {
                if (this.cloudFactories[i] != null)
                {
                    this.cloudFactories[i].planeDistance = this.planeDistance;
                    this.cloudFactories[i].UseDistanceToAllCloudsImmediately();
                }
            }
        }
    }
}
