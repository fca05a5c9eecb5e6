/*
 * Sets the target frame rate to 30 when "game_config" runs, and logs the change.
 */
using UnityEngine;
using BetaLog;

public class AppConfigCommand : ICommand
{
    public void Execute()
    {
        Log.Info("~~~~~~~~~~~~~~AppConfigCommand Start~~~~~~~~~~~~~~~~");
        Application.targetFrameRate = 30;
        Log.Info("帧率30");
    }
} // class AppConfigCommand
