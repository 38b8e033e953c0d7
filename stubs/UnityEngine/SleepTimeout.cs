// Stand-in for UnityEngine's SleepTimeout (no Unity on this machine).
namespace UnityEngine
{
    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
