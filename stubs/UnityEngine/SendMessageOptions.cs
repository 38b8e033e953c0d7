// Stand-in for UnityEngine's SendMessageOptions (no Unity on this machine).
namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
