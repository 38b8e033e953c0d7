/*
 * Clone makes a deep copy by serializing this object to JSON and deserializing it as its runtime
 * type.
 */
using System;

[Serializable]
public class BaseEntity
{
    public BaseEntity Clone()
    {
        string jsonStr = JsonUtil.SerializeObject(this);
        BaseEntity baseEntity = (BaseEntity)JsonUtil.DeserializeObject(jsonStr, this.GetType());
        return baseEntity;
    }
}
