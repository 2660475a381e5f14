// Stand-in for the engine's analytics service (UnityEngine.Analytics): events are printed and
// their names kept for tests.
using System;
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static List<string> Events = new List<string>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Events.Add(customEventName);
            Console.WriteLine("[Analytics] " + customEventName);
            return AnalyticsResult.Ok;
        }
    }
}
