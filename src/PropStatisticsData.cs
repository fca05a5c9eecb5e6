/*
 * Tallies the hints and coins the player was given (Reward) and used (Consume) in total, kept in
 * prefs, for the shop_reword_all / shop_spend_all reports; and notes whether the level being played
 * (reset when a level starts) gave or used any, so the level win knows whether to report.
 */
public class PropStatisticsData : IData
{
    private const string RewardKey = "prop_reward_all";
    private const string ConsumeKey = "prop_consume_all";

    private PropData m_Reward;
    private PropData m_Consume;
    private bool m_IsRewardInGame;
    private bool m_IsConsumeInGame;

    public void Initilize()
    {
        m_Reward = Utils.GetUPlayerPrefsObject<PropData>(RewardKey, new PropData());
        m_Consume = Utils.GetUPlayerPrefsObject<PropData>(ConsumeKey, new PropData());
    }

    /// <summary>
    /// 累计获得
    /// </summary>
    public PropData Reward
    {
        get { return m_Reward; }
    }

    /// <summary>
    /// 累计消耗
    /// </summary>
    public PropData Consume
    {
        get { return m_Consume; }
    }

    /// <summary>
    /// 新关卡开始，清空本关的记录
    /// </summary>
    public void ResetInGameData()
    {
        m_IsRewardInGame = false;
        m_IsConsumeInGame = false;
    }

    public void AddReward(int hint1, int hint2, int hint3, int hint4, int coins, bool inGame, int absLevel = 0)
    {
        Add(m_Reward, hint1, hint2, hint3, hint4, coins);
        Utils.SetUPlayerPrefsObject(RewardKey, m_Reward);
        if (inGame)
        {
            m_IsRewardInGame = true;
        }
    }

    public void AddConsume(int hint1, int hint2, int hint3, int hint4, int coins, bool inGame, int absLevel)
    {
        Add(m_Consume, hint1, hint2, hint3, hint4, coins);
        Utils.SetUPlayerPrefsObject(ConsumeKey, m_Consume);
        if (inGame)
        {
            m_IsConsumeInGame = true;
        }
    }

    /// <summary>
    /// 本关是否获得过道具
    /// </summary>
    public bool IsRewardInGame()
    {
        return m_IsRewardInGame;
    }

    /// <summary>
    /// 本关是否消耗过道具
    /// </summary>
    public bool IsConsumeInGame()
    {
        return m_IsConsumeInGame;
    }

    /// <summary>
    /// 累加，提示按当前价格折算成金币
    /// </summary>
    private void Add(PropData data, int hint1, int hint2, int hint3, int hint4, int coins)
    {
        SkillData skillData = AppFacade.Instance.GetDataManager().SkillData;
        data.hint1 += hint1;
        data.hint2 += hint2;
        data.hint3 += hint3;
        data.hint4 += hint4;
        data.coin += coins;
        data.equivalent_coin_all += coins
            + hint1 * skillData.NormalHintCost
            + hint2 * skillData.FingerHintCost
            + hint3 * skillData.WordHintCost
            + hint4 * skillData.SuperHintCost;
    }
}
