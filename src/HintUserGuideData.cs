/*
 * Holds online hint-guide settings: for each user hint group, the items to point at and the level
 * that unlocks the feature; the network wrapper pairs that data with a response code.
 */
using System.Collections.Generic;

[RawData("HintUserGuideData")]
public class HintUserGuideData
{   
    public HintUserGuideOnlineData hintUserGuideOnlineData;
    public void Init()
    {

    }
}

public class HintUserGuideNetSuperData
{
    public HintUserGuideOnlineData data;
    public int code;
}

public class HintUserGuideOnlineData
{
    /// <summary>
    /// Both maps start empty, so a new instance exposes no null collections until reassigned.
    /// </summary>
    public HintUserGuideOnlineData()
    {
        hintPositions = new Dictionary<string, List<string>>();
        hintUnlockLevels = new Dictionary<string, int>();
    }
    /// <summary>
    /// 用户提示分组对应的点击物品指引
    /// </summary>
    public Dictionary<string, List<string>> hintPositions { get; set; }
    /// <summary>
    /// 用户提示分组对应的解锁功能的关卡
    /// </summary>
    public Dictionary<string, int> hintUnlockLevels { get; set; }
}
