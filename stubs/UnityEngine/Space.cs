// Stand-in for UnityEngine's Space enum (no Unity on this machine).
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }
}
