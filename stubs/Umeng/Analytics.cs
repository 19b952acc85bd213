// Stand-in for the Umeng analytics SDK: it keeps the events in memory and sends nothing.
using System.Collections.Generic;

namespace Umeng
{
    public static class Analytics
    {
        public static readonly List<string> Events = new List<string>();

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
        }

        public static void Event(string eventId)
        {
            Events.Add(eventId);
        }

        public static void Event(string eventId, string label)
        {
            Events.Add(eventId + ":" + label);
        }
    }
}
