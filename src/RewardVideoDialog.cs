/*
 * Formats the localized WatchVideo_Des text with the reward coin amount from the shop reward video
 * config.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardVideoDialog : Dialog
{
	public GameObject claimButton;
	public Text DescriptionText;

    protected override void Start()
    {
        base.Start();
        string reward = AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData.ConfigADs.ShopRewardVideoConfig.RewardCoin.ToString();
		DescriptionText.text = string.Format(Language.Get("WatchVideo_Des"), reward);
    }
}
