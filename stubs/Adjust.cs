// Stand-in for the Adjust SDK: records tracked events and logs them, sends nothing.
using System.Collections.Generic;
using UnityEngine;

namespace com.adjust.sdk
{
    public class AdjustEvent
    {
        public AdjustEvent(string eventToken)
        {
            this.eventToken = eventToken;
        }

        public string eventToken { get; }
    }

    public static class Adjust
    {
        private static bool _enabled = true;
        private static readonly List<string> _trackedEvents = new List<string>();

        public static List<string> TrackedEvents => _trackedEvents;

        public static bool isEnabled()
        {
            return _enabled;
        }

        public static void setEnabled(bool enabled)
        {
            _enabled = enabled;
        }

        /// <summary>
        /// The SDK sends the event to Adjust's servers; this stub only records the token and logs
        /// it.
        /// </summary>
        public static void trackEvent(AdjustEvent adjustEvent)
        {
            if (!_enabled || adjustEvent == null)
            {
                return;
            }
            _trackedEvents.Add(adjustEvent.eventToken);
            Debug.Log("Adjust: event " + adjustEvent.eventToken);
        }

        internal static void Reset()
        {
            _enabled = true;
            _trackedEvents.Clear();
        }
    }
}
