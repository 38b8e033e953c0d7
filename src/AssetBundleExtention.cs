/*
 * Extension methods load every asset in an AssetBundle and take components of type T from the
 * GameObjects among them. One method collects all matches, and the other returns the first. A null
 * bundle gives an empty list or default(T) instead of throwing.
 */
using System.Collections.Generic;
using UnityEngine;

public static class AssetBundleExtention
{
    public static List<T> LoadMyAllAssets<T>(this AssetBundle bundle)
    {
        List<T> ret = new List<T>();
        if (bundle == null)
        {
            return ret;
        }
        UnityEngine.Object[] assets = bundle.LoadAllAssets();
        for (int i = 0; i < assets.Length; i++)
        {
            try
            {
                // An asset that is not a GameObject casts to null, so the GetComponent call
                // throws. The empty catch swallows that, so such assets are simply skipped.
                GameObject go = assets[i] as GameObject;
                var c = go.GetComponent<T>();
                if (c != null)
                {
                    ret.Add(c);
                }
            }
            catch
            {

            }
        }
        return ret;
    }
    public static T LoadMyAsset<T>(this AssetBundle bundle)
    {
        if (bundle == null)
        {
            return default(T);
        }
        UnityEngine.Object[] assets = bundle.LoadAllAssets();
        for (int i = 0; i < assets.Length; i++)
        {
                GameObject go = assets[i] as GameObject;
                if (go == null)
                {
                    continue;
                }
                var c = go.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
        }
        return default(T);
    }
}
