/*
 * Writes analytics events to the Unity log as single lines. It times events by keeping a start
 * time per name until TimeEnd logs the gap through the key/value overload.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace ZenmeNia
{
    /// <summary>Analytics: each event is printed as "[flurry] event key=value ...".</summary>
    public static class CocoFlurry
    {
        /// <summary>
        /// One start per event name; a second TimeStart before TimeEnd replaces the earlier start.
        /// </summary>
        private static readonly Dictionary<string, float> s_TimedEvents = new Dictionary<string, float>();

        public static void LogEvent(string eventName)
        {
            Debug.Log("[flurry] " + eventName);
        }

        public static void LogEvent(string eventName, string key, object value)
        {
            Debug.Log("[flurry] " + eventName + " " + key + "=" + value);
        }

        public static void LogEvent(string eventName, Dictionary<string, object> parameters)
        {
            var line = new StringBuilder("[flurry] ").Append(eventName);
            if (parameters != null)
            {
                foreach (KeyValuePair<string, object> pair in parameters)
                {
                    line.Append(' ').Append(pair.Key).Append('=').Append(pair.Value);
                }
            }
            Debug.Log(line.ToString());
        }

        /// <summary>Starts timing eventName; TimeEnd prints it with the seconds passed.</summary>
        public static void TimeStart(string eventName)
        {
            s_TimedEvents[eventName] = Time.time;
        }

        public static void TimeEnd(string eventName)
        {
            float start;
            // Without a matching TimeStart nothing is logged, and removing the entry means a
            // repeat TimeEnd logs nothing. Example: start 12.5, end 15.0 prints "[flurry] name
            // duration=2.5".
            if (s_TimedEvents.TryGetValue(eventName, out start))
            {
                s_TimedEvents.Remove(eventName);
                LogEvent(eventName, "duration", Time.time - start);
            }
        }
    }
}
