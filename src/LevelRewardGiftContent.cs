/*
 * Shows a level-complete reward panel whose coin and four hint counts come from a LevelRewardData,
 * and pays them out once per showing. Show fills the gift items and arms a one-click guard. Either
 * claim handler records the reward, adds each positive hint count, credits the coins and then
 * closes the panel. ClaimClick waits for a coin fly animation before crediting coins, while
 * OnPlayAdClick credits them at once. Close plays the hide animation if there is one, and DoClose
 * then raises the "LevelWinDialogNext" event that LevelWinContent listens for to advance the
 * level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelRewardGiftContent : MonoBehaviour
{
    public Animator anim;
    public AnimationClip hidingAnimation;

    public ClaimCoinComponent CoinComponent;
    public LevelRewardGiftItem GiftCoin;
    public LevelRewardGiftItem GiftHint1;
    public LevelRewardGiftItem GiftHint2;
    public LevelRewardGiftItem GiftHint3;
    public LevelRewardGiftItem GiftHint4;
    public WinDialog WinDialog { get; set; }

    private LevelRewardData rewardData;
    /// <summary>
    /// Cleared by the first claim of either kind, so a double tap or pressing both buttons grants
    /// the reward only once per Show.
    /// </summary>
    private bool clickEnable;
    private bool isShowing = false;
    private bool isAnimPlaying = false;

    /// <summary>
    /// Returns false and leaves the panel hidden when Data is null. isAnimPlaying clears after a
    /// fixed 0.5 s, not after the clip's real length.
    /// </summary>
    public bool Show(LevelRewardData Data)
    {
        if (Data != null)
        {
            rewardData = Data;
            GiftCoin.Init(rewardData.coins);
            GiftHint1.Init(rewardData.hint1Count);
            GiftHint2.Init(rewardData.hint2Count);
            GiftHint3.Init(rewardData.hint3Count);
            GiftHint4.Init(rewardData.hint4Count);

            clickEnable = true;
            gameObject.SetActive(true);
            isShowing = true;

            if (anim != null)
            {
                isAnimPlaying = true;
                anim.SetTrigger("show");
                Timer.Schedule(this, 0.5f, () =>
                {
                    isAnimPlaying = false;
                });
            }
            return true;
        }
        return false;
    }

    public void ClaimClick()
    {
        if (!clickEnable)
            return;

        clickEnable = false;

        if (rewardData != null)
        {
            // The statistics call gets all five counts, zeros included, while the grants below run
            // only for positive counts.
            AppFacade.Instance.GetDataManager().PropStatisticsData.AddReward(rewardData.hint1Count, rewardData.hint2Count, rewardData.hint3Count, rewardData.hint4Count, rewardData.coins, true, AppFacade.Instance.GetDataManager().LevelData.currentAbsLevel);

            if (rewardData.hint1Count > 0)
                AppFacade.Instance.GetDataManager().SkillData.AddNormalHintCount(rewardData.hint1Count);
            if (rewardData.hint2Count > 0)
                AppFacade.Instance.GetDataManager().SkillData.AddFingerHintCount(rewardData.hint2Count);
            if (rewardData.hint3Count > 0)
                AppFacade.Instance.GetDataManager().SkillData.AddWordHintCount(rewardData.hint3Count);
            if (rewardData.hint4Count > 0)
                AppFacade.Instance.GetDataManager().SkillData.AddSuperHintCount(rewardData.hint4Count);
            // With coins, the coroutine closes the panel itself, so the return skips the Close
            // below. For example, coins 0 and hint1Count 2 adds two normal hints and closes at
            // once.
            if (rewardData.coins > 0)
            {
                StartCoroutine(ClaimCoins());
                return;
            }
        }
        Close();


    }

    public void OnPlayAdClick()
    {
        if (!clickEnable)
            return;

        clickEnable = false;
        if (rewardData != null)
        {
            AppFacade.Instance.GetDataManager().PropStatisticsData.AddReward(rewardData.hint1Count, rewardData.hint2Count, rewardData.hint3Count, rewardData.hint4Count, rewardData.coins, true, AppFacade.Instance.GetDataManager().LevelData.currentAbsLevel);

            if (rewardData.hint1Count > 0)
                AppFacade.Instance.GetDataManager().SkillData.AddNormalHintCount(rewardData.hint1Count);
            if (rewardData.hint2Count > 0)
                AppFacade.Instance.GetDataManager().SkillData.AddFingerHintCount(rewardData.hint2Count);
            if (rewardData.hint3Count > 0)
                AppFacade.Instance.GetDataManager().SkillData.AddWordHintCount(rewardData.hint3Count);
            if (rewardData.hint4Count > 0)
                AppFacade.Instance.GetDataManager().SkillData.AddSuperHintCount(rewardData.hint4Count);
            if (rewardData.coins > 0)
            {
                // Credited at once, without the fly animation that ClaimClick waits for.
                AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(rewardData.coins);
            }
        }
        Close();
    }

    /// <summary>
    /// Lifts the coin entrance above this panel while the coins fly. It credits the balance only
    /// after the animation, then returns the entrance to the base group one second later.
    /// </summary>
    IEnumerator ClaimCoins()
    {
        var coinEntrance = UnityEngine.Object.FindObjectOfType<CoinEntrance>();
        if (PlayMaster.instance != null)
        {
            PlayMaster.instance.JoinHighestUIGroup(coinEntrance.transform);
        }

        yield return CoinComponent.LevelWinPlayCoinAnimation(GiftCoin.transform);
        AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(rewardData.coins);
        yield return new WaitForSeconds(1f);
        if (PlayMaster.instance != null)
        {
            PlayMaster.instance.JoinBaseUIGroup(coinEntrance.transform);
        }
        Close();
    }


    /// <summary>
    /// Clearing isShowing first turns repeat calls into no-ops, so only one DoClose is ever
    /// scheduled.
    /// </summary>
    public virtual void Close()
    {
        if (!isShowing)
            return;

        isShowing = false;

        if (anim != null && hidingAnimation != null)
        {
            anim.SetTrigger("close");
            Timer.Schedule(this, hidingAnimation.length, DoClose);
        }
        else
        {
            DoClose();
        }
        Sound.instance.Play(Sound.Others.WinPanelClose);
    }

    protected void DoClose()
    {
        if (anim != null)
        {
            anim.transform.localScale = Vector3.one;
        }
        gameObject.SetActive(false);
        isShowing = false;
        // LevelWinContent listens for this event and advances the level, so closing this panel is
        // what moves play on.
        EventUtil.EventDispatcher.TriggerEvent("LevelWinDialogNext");
    }
    /// <summary>
    /// Skips the animation, the sound and the event, so the level does not advance.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
        isShowing = false;
    }
}
