// Stand-in for the Umeng (友盟) Unity analytics SDK: records nothing.
using System.Collections.Generic;

namespace Umeng
{
    public class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
        }

        public static void Event(string eventId, Dictionary<string, string> attributes)
        {
        }
    }
}
