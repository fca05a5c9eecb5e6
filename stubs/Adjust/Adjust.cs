// Stand-in for the Adjust attribution SDK (namespace com.adjust.sdk): the revenue event that the
// game's AdjustIapEventHandler sends after a purchase. Nothing leaves the machine.
namespace com.adjust.sdk
{
    public static class Adjust
    {
        public static void trackEvent(string eventToken, double revenue, string currency) { }
    }
}
