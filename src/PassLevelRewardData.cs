/*
 * Picks the next level-pass reward for the player's progress from a configured table. A fixed list
 * applies up to LoopStartLevel, and after that a cycling list repeats every LoopInterval levels.
 * Each result is a copy whose level is shifted to the caller's numbering.
 */
using System.Collections.Generic;
using UnityEngine;

public class PassLevelRewardData
{
    //是否生效
    public bool IsValid = true;

    public int LoopStartLevel;

    public int LoopInterval = 18;

    public List<LevelRewardData> loopRewards;

    public List<LevelRewardData> rewards;

    //通过开始关卡获到对应的奖励
    public LevelRewardData GetRewardData(int curPassedLevel)
    {
        // A loop example with LoopStartLevel 20, LoopInterval 18 and curPassedLevel 40: passDis is
        // 21 and passCount is 1. The entry at index 1 modulo the loop list size is used, and its
        // level becomes 20 + 18 * 2 - 1 = 55.
        if (LoopStartLevel > 0 && curPassedLevel +1 > LoopStartLevel)
        {
            if (loopRewards == null || loopRewards.Count == 0) return null;
            int passDis = curPassedLevel +1 - LoopStartLevel;
            int passCount = passDis / LoopInterval ;
            int rewardIndex = passCount % loopRewards.Count;
            LevelRewardData data = Copy(loopRewards[rewardIndex]);
            data.level = LoopStartLevel + LoopInterval *  (passCount + 1) - 1;
            return data;
        }
        else
        {
            if (rewards != null)
            {
                // Takes the first entry, in list order, whose level minus one is at least the
                // passed level, so the list must be sorted by ascending level.
                foreach (var item in rewards)
                {
                    //level大于这关
                    if (item.level - 1  >= curPassedLevel)
                    {
                        LevelRewardData data = Copy(item);
                        data.level -- ;
                        return data;
                    }
                }
            }
        }
        return null;
    }

    // A copy: the table's entries keep their configured levels.
    private static LevelRewardData Copy(LevelRewardData item)
    {
        return new LevelRewardData
        {
            level = item.level,
            coins = item.coins,
            hint1Count = item.hint1Count,
            hint2Count = item.hint2Count,
            hint3Count = item.hint3Count,
            hint4Count = item.hint4Count
        };
    }
}

public class LevelRewardData
{
    //0代表普通奖励,旧逻辑没有疏忽了关卡界面直接升级用的需要这里保存奖励数据
    public int level;
    public int coins;
    public int hint1Count;
    public int hint2Count;
    public int hint3Count;
    public int hint4Count;
}

public class PassLevelLocalRewardData
{
    //是否生效，奖励标示
    public bool IsValid = true;

    //最近一次关卡升级数据
    public LevelRewardData rewardData;


    public PassLevelLocalRewardData()
    {
        IsValid = false;
        rewardData = null;
    }
    public PassLevelLocalRewardData(bool isValid,LevelRewardData rewardData)
    {
        this.IsValid = isValid;
        this.rewardData = rewardData;
    }
}
