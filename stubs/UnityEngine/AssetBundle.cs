// Stand-in for UnityEngine.AssetBundle: no bundle is ever loaded here, so one holds no assets.
namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        private AssetBundle()
        {
        }

        public Object[] LoadAllAssets()
        {
            return new Object[0];
        }
    }
}
