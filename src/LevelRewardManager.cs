/*
 * Owns the level-count gift target shown on the win dialog (LevelRewardCtrl). Levels are counted
 * as LevelData.unlockAbsLevel, the number of levels passed. When the pass-level reward table is
 * loaded (local, then online) the target is kept if it is still ahead (a target equal to the levels
 * passed is the level being played), and otherwise (or when the online table replaces the local
 * one) it is taken from the table: the next reward from the level being played, after the last
 * reward claimed. The first time, progress starts at the levels passed so far. When the target is
 * reached, CompleteCurrentRewardTask records it as the last reward level and moves to the next one.
 */
using System;
using BetaLog;
using UnityEngine;

public class LevelRewardManager : MonoBehaviour
{
    private void Awake()
    {
        EventUtil.EventDispatcher.AddEventListener<bool>(GlobalEvents.PassLevelRewardConfigDataInit, OnRewardConfigDataInit);
    }

    private void OnDestroy()
    {
        EventUtil.EventDispatcher.RemoveEventListener<bool>(GlobalEvents.PassLevelRewardConfigDataInit, OnRewardConfigDataInit);
    }

    /// <summary>
    /// isLocal: true for the shipped table, false for the online one.
    /// </summary>
    private void OnRewardConfigDataInit(bool isLocal)
    {
        var playerData = AppFacade.Instance.GetDataManager().PlayerData;
        int passedLevel = AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel;
        if (playerData.LastLevelRewardLevel < 0)
        {
            playerData.LastLevelRewardLevel = passedLevel;
        }
        var rewardData = playerData.LevelRewardData;
        if (!isLocal || rewardData == null || rewardData.level < passedLevel)
        {
            SetNextRewardTask(Math.Max(passedLevel, playerData.LastLevelRewardLevel + 1));
        }
        else
        {
            playerData.LevelRewardDataValid = IsRewardTableValid();
        }
    }

    public void CompleteCurrentRewardTask()
    {
        int passedLevel = AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel;
        AppFacade.Instance.GetDataManager().PlayerData.LastLevelRewardLevel = passedLevel;
        SetNextRewardTask(passedLevel + 1);
    }

    /// <summary>
    /// The table's first reward at fromLevel or later becomes the target.
    /// </summary>
    private void SetNextRewardTask(int fromLevel)
    {
        var playerData = AppFacade.Instance.GetDataManager().PlayerData;
        var passLevelRewardData = AppFacade.Instance.GetDataManager().PasslevelRewardData;
        playerData.LevelRewardData = passLevelRewardData != null ? passLevelRewardData.GetRewardData(fromLevel) : null;
        playerData.LevelRewardDataValid = IsRewardTableValid() && playerData.LevelRewardData != null;
        Log.Info("LevelRewardManager: next reward level " + (playerData.LevelRewardData != null ? playerData.LevelRewardData.level.ToString() : "none"));
    }

    private bool IsRewardTableValid()
    {
        var passLevelRewardData = AppFacade.Instance.GetDataManager().PasslevelRewardData;
        return passLevelRewardData != null && passLevelRewardData.IsValid;
    }
}
