// Stand-in for the maker's analytics SDK wrapper (Com.Beta.SDK.GameAnalytics), which forwards
// events to the analytics services. Here each event is kept in a public list for tests and
// written as one line to standard output; nothing is sent. Engine.Reset empties the list.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Com.Beta.SDK
{
    public static class GameAnalytics
    {
        public class LoggedEvent
        {
            public string Name;
            /// <summary>Null for an event without parameters.</summary>
            public Dictionary<string, string> Parameters;
            /// <summary>True for events sent with LogFirebase.</summary>
            public bool Firebase;
        }

        /// <summary>Every event logged, in order.</summary>
        public static readonly List<LoggedEvent> Events = new List<LoggedEvent>();

        static GameAnalytics()
        {
            Engine.ResetHooks += () => Events.Clear();
        }

        public static void LogEvent(string eventName)
        {
            Record(eventName, null, false);
        }

        public static void LogEventWithParameters(string eventName, Dictionary<string, string> parameters)
        {
            Record(eventName, parameters == null ? null : new Dictionary<string, string>(parameters), false);
        }

        public static void LogFirebase(string eventName, Dictionary<string, object> parameters)
        {
            Record(eventName, parameters == null ? null : parameters.ToDictionary(p => p.Key, p => Convert.ToString(p.Value)), true);
        }

        static void Record(string name, Dictionary<string, string> parameters, bool firebase)
        {
            Events.Add(new LoggedEvent { Name = name, Parameters = parameters, Firebase = firebase });
            var text = parameters == null ? "" : " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
            Console.WriteLine("[Analytics] " + (firebase ? "firebase " : "") + name + text);
        }
    }
}
