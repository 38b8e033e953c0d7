/*
 * Serializable saved state of one achievement, keyed by cjName in the archive.
 */
using System;

[Serializable]
public class BaseCJEntity
{
    public string cjName;
    public bool finish;
    /// <summary>
    /// 是否领取了成就奖励
    /// </summary>
    public bool receive;
}
