// Stand-in for the Adjust SDK for Unity (com.adjust.sdk), not the real SDK: tracked events are
// kept in Adjust.TrackedEvents instead of being sent.
using System.Collections.Generic;
using UnityEngine;

namespace com.adjust.sdk
{
    public class Adjust : MonoBehaviour
    {
        /// <summary>Every tracked event, in order (for the host and tests).</summary>
        public static readonly List<AdjustEvent> TrackedEvents = new List<AdjustEvent>();

        public static void trackEvent(AdjustEvent adjustEvent)
        {
            TrackedEvents.Add(adjustEvent);
            Debug.Log("Adjust event: " + adjustEvent.eventToken);
        }
    }

    public class AdjustEvent
    {
        public AdjustEvent(string eventToken)
        {
            this.eventToken = eventToken;
        }

        public string eventToken { get; private set; }

        public double? revenue { get; private set; }

        public string currency { get; private set; }

        public void setRevenue(double amount, string currency)
        {
            revenue = amount;
            this.currency = currency;
        }
    }
}
