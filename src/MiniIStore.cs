/*
 * Base store component whose methods do nothing by default: Buy and IsProductAvailable report
 * false and GetProduct yields null.
 */
using UnityEngine;
using System.Xml.Serialization;
public abstract class MiniIStore : MonoBehaviour
{
    public virtual void Init(string[] pIds)
    {

    }

    public virtual bool Buy(string pId)
    {
        return false;
    }

    public virtual bool IsProductAvailable()
    {
        return false;
    }

    public virtual MiniStoreProduct GetProduct(string pId)
    {
        return null;
    }
}
