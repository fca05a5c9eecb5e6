// Stand-in for the maker's small logging library BetaLog: a static logger that writes through
// Unity's Debug (standard output). The bool argument means "print even when logging is off".
using System;
using UnityEngine;

namespace BetaLog
{
    public static class Log
    {
        public static void Info(object msg, bool force = false, object ctx = null) { Debug.Log(msg); }

        public static void InfoFormat(string format, params object[] args) { Debug.Log(string.Format(format, args)); }

        public static void Warning(object msg, bool force = false, object ctx = null) { Debug.LogWarning(msg); }

        public static void Error(object msg, bool force = false, object ctx = null) { Debug.LogError(msg); }

        public static void Exception(Exception e) { Debug.LogException(e); }
    }
}
