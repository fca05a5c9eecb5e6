// Stand-in for the Flurry analytics SDK (namespace FlurrySDK): the event call that the game's
// FlurryIapEventHandler makes after a purchase. Nothing leaves the machine; each event is kept in
// LoggedEvents.
using System.Collections.Generic;

namespace FlurrySDK
{
    public class FlurryLoggedEvent
    {
        public string Name;
        public Dictionary<string, string> Parameters;
    }

    public static class Flurry
    {
        public static readonly List<FlurryLoggedEvent> LoggedEvents = new List<FlurryLoggedEvent>();

        public static void LogEvent(string name, Dictionary<string, string> parameters)
        {
            LoggedEvents.Add(new FlurryLoggedEvent { Name = name, Parameters = parameters });
        }
    }
}
