using BetaLog;

/// <summary>
/// Tagged log lines of the game's subsystems.
/// </summary>
public static class LogTag
{
    public static void LogNetWorkInfo(string info)
    {
        Log.Info("[NetWork] " + info);
    }
}
