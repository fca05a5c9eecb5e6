// Stand-in for the Adjust attribution SDK (namespace com.adjust.sdk): the revenue event that the
// game's AdjustIapEventHandler sends after a purchase. Nothing leaves the machine; each event is
// kept in TrackedEvents.
using System.Collections.Generic;

namespace com.adjust.sdk
{
    public class AdjustTrackedEvent
    {
        public string EventToken;
        public double Revenue;
        public string Currency;
    }

    public static class Adjust
    {
        public static readonly List<AdjustTrackedEvent> TrackedEvents = new List<AdjustTrackedEvent>();

        public static void trackEvent(string eventToken, double revenue, string currency)
        {
            TrackedEvents.Add(new AdjustTrackedEvent { EventToken = eventToken, Revenue = revenue, Currency = currency });
        }
    }
}
