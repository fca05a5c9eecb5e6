/*
 * Runs in-game promotional offers. When the business config request finishes, whether it succeeds
 * or fails, a one-time startup pass advances the promotion rotation, starts a subscriber reward
 * timer and grants hint time for past hint purchases. When called for the loaded "Main" scene, it
 * decides whether to pop a promotion and picks the next item from a comma-separated rotation
 * order, starting at the saved progress. Popup counts, rotation progress and limited-sale state
 * live in ShopData and are shared with the limited-sale countdown coroutine, which advances the
 * rotation when it expires. A player tag change resets all of this state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PromoteManager : MonoBehaviour
{
    /// <summary>
    /// Called once per countdown step with the remaining seconds of the active limited sale.
    /// </summary>
    public Action<int> onClockProgress;
    /// <summary>
    /// Mirrors the last countdown value and is set to 0 when the countdown ends.
    /// </summary>
    public int limitSaleRemainingTime;
    /// <summary>
    /// Set on the first OnLoadBusinessData run and never cleared here, so the startup pass runs
    /// once per instance.
    /// </summary>
    public bool isShow = false;

    #region MonoBehaviour
    private void OnEnable()
    {
        // The success and fail events share one handler. On failure BusinessData may be null,
        // which the startup methods check before using it.
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.BusinessConfigDataRequestSuccess, OnLoadBusinessData);
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.BusinessConfigDataRequestFail, OnLoadBusinessData);
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.PlayTagChange, OnPlayerTagChanged);
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.SubscriptionBeginTimer, OnSubscriptionTimerBegin);
    }

    private void Start()
    {
        // 线上商业化配置可能在本管理器加入之前就已加载完，此时事件已错过
        RequestState state = AppFacade.Instance.GetDataManager().BusinessBehaviorData.RequestTextState;
        // Any state other than None or Requesting means the request has already finished. isShow
        // keeps a later event from running the startup pass a second time.
        if (state != RequestState.None && state != RequestState.Requesting)
        {
            OnLoadBusinessData();
        }
    }

    private void OnDisable()
    {
        // Mirrors OnEnable, so a disabled manager gets no events and re-enabling subscribes it
        // again.
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.BusinessConfigDataRequestSuccess, OnLoadBusinessData);
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.BusinessConfigDataRequestFail, OnLoadBusinessData);
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.PlayTagChange, OnPlayerTagChanged);
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.SubscriptionBeginTimer, OnSubscriptionTimerBegin);
    }
    #endregion

    private void OnLoadBusinessData()
    {
        if (!isShow)
        {
            isShow = true;
            OnPurchaseInitSuccessful();
            BeginSubscriptionTimer();
            ShowClaimFreeHintDialog();
        }

    }

    #region EventListener
    //场景加载
    public void OnLevelFinishedLoading(Scene scene, LoadSceneMode loadSceneMode)
    {
        // Only the "Main" scene triggers the promotion check; the bool result of ShowPromoteDialog
        // is ignored here.
        if (scene.name.Equals("Main"))
        {
            ShowPromoteDialog();

            IapStore iapStore = AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData.IapStore;
            if (iapStore == null)
            {
                return;
            }
            int myUnlimitedMaxLevel = AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel;
            // The piggy bank turns on once, and only while it is inactive at level 0. Example:
            // with PiggyBankBeginLevel 10, unlockAbsLevel 10 activates it and shows its dialog.
            if (!AppFacade.Instance.GetDataManager().PiggyBankData.IsActive && myUnlimitedMaxLevel >= iapStore.PiggyBankBeginLevel && AppFacade.Instance.GetDataManager().PiggyBankData.Level == 0)
            {
                AppFacade.Instance.GetDataManager().PiggyBankData.IsActive = true;
                UiManager.Instance.ShowDialog(DialogType.ShopPiggyBankDialog, DialogShow.REPLACE_CURRENT, null);
            }
        }
    }

    //玩家状态改变
    private void OnPlayerTagChanged()
    {
        StartCoroutine(PlayerTagChanged());
    }

    private void OnSubscriptionTimerBegin()
    {
        // Each SubscriptionBeginTimer event sets a timer with delay 6 * 3600 = 21600 that adds one
        // word hint when it fires.
        TimersManager.SetTimer(this, 6 * 3600, () => 
        {
            // 发放提示
            AppFacade.Instance.GetDataManager().SkillData.AddWordHintCount(1);
        });
    }

    private IEnumerator PlayerTagChanged()
    {
        yield return new WaitForFixedUpdate();

        AppFacade.Instance.GetDataManager().ShopData.PromotePopupTimes = 0;
        AppFacade.Instance.GetDataManager().ShopData.PromotePopupProgress = 0;
        AppFacade.Instance.GetDataManager().ShopData.LimitSaleIsActive = false;
        // The 1970 date marks the sale as never activated. LimitSaleIsTimeOut then sees a very
        // large elapsed span, so the limited-sale slot becomes eligible again.
        AppFacade.Instance.GetDataManager().ShopData.LimitSaleActiveTime = new DateTime(1970, 1, 1);
        // Restamping the change time restarts the day count that OnPurchaseInitSuccessful compares
        // against SpecialOfferChangeAfterDays.
        PromoteChangeTime = DateTime.Now;

        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.LimitSaleTagChange);
    }
    #endregion

    /// <summary>
    /// 购买初始化成功
    /// </summary>
    private void OnPurchaseInitSuccessful()
    {
        if (AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData == null)
        {
            return;
        }
        IapStore iapStore = AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData.IapStore;
        //距上次付费（或上次更换促销）的天数
        DateTime changeTime = AppFacade.Instance.GetDataManager().BusinessBehaviorData.PreviousPayMoneyTime;
        // The interval is measured from the later of the last payment and the last promotion
        // change. Example: paid 10 days ago and changed 3 days ago gives intervalDays 3. Days
        // truncates, so 2 days 23 hours counts as 2.
        if (PromoteChangeTime > changeTime)
        {
            changeTime = PromoteChangeTime;
        }
        int intervalDays = (DateTime.Now - changeTime).Days;

        if (iapStore != null)
        {
            // 展示时间内
            if (AppFacade.Instance.GetDataManager().ShopData.LimitSaleIsActive)
            {
                // A sale still flagged active resumes its countdown from the saved activation time
                // instead of restarting it.
                StartUpdateLimitSaleClock();
            }
            else
            {
                // 距上次付费天数满足阈值
                if (intervalDays >= Convert.ToInt32(iapStore.SpecialOfferChangeAfterDays))
                {
                    // Example: with a threshold of 7, once 7 days have passed the rotation
                    // advances by one and the change time is restamped, so the next advance needs
                    // another 7 days.
                    AddPopupProgress();
                    PromoteChangeTime = DateTime.Now;
                }
            }

            // Fired whenever a store exists, whether or not the progress changed.
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.ShowPromoteDialog);
        }
    }

    /// <summary>
    /// 展示促销弹框
    /// </summary>
    public bool ShowPromoteDialog()
    {
        // Returns false without a config, without a store, when no popup trigger matches, or when
        // no rotation item is found. It returns true only after a dialog has been requested.
        if(AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData == null)
        {
            return false;
        }
        IapStore iapStore = AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData.IapStore;
        if(iapStore == null)
        {
            return false;
        }
        // 是否弹出促销
        if (!IsPopupPromote(iapStore))
        {
            return false;
        }
        // 获取弹出的促销项
        IapItem iapItem = GetNextPromoteItemType(iapStore);

        if (iapItem == null)
        {
            return false;
        }
        // Limited sale, promotions 1–2 (small dialog), promotions 3–6 (large dialog) and
        // subscription each map to their own dialog. Any other type returns false.
        switch (iapItem.iapType)
        {
            case IapType.e_LimitSale:
                ShowLimitSaleDialog(iapItem);
                return true;
            case IapType.e_Promotion_1:
            case IapType.e_Promotion_2:
                ShowPromoteDialog<PromoteDialog>(DialogType.PromoteSmallDialog, iapItem);
                return true;
            case IapType.e_Promotion_3:
            case IapType.e_Promotion_4:
            case IapType.e_Promotion_5:
            case IapType.e_Promotion_6:
                ShowPromoteDialog<PromoteDialog>(DialogType.PromoteLargeDialog, iapItem);
                return true;
            case IapType.e_Subscription:
                // The open style is recorded before the subscription dialog is queued.
                AppFacade.Instance.GetDataManager().ShopData.SubDialogOpenStyle = PurchaseData.SubscriptionDialogOpenStype.e_promotion;
                ShowPromoteDialog<SubscriptionDialog>(DialogType.SubscriptionDialog, iapItem);
                return true;
            default:
                break;
        }
        return false;
    }

    /// <summary>
    /// 按已购买的时长发放提示
    /// </summary>
    public void ShowClaimFreeHintDialog()
    {
        if (AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData == null)
        {
            return;
        }
        // Whole days since the last grant, truncated, so grants happen at most once per day.
        int intervalDays = (int)DateTime.Now.Subtract(AppFacade.Instance.GetDataManager().SkillData.PurchaseHintHalfTime).TotalDays;
        if (intervalDays >= 1)
        {
            if (AppFacade.Instance.GetDataManager().ShopData.PurchaseOneHourTimes > 0 || AppFacade.Instance.GetDataManager().ShopData.PurchaseHalfHourTimes > 0)
            {
                int halfHourTimes = AppFacade.Instance.GetDataManager().ShopData.PurchaseHalfHourTimes;
                int oneHourTimes = AppFacade.Instance.GetDataManager().ShopData.PurchaseOneHourTimes;
                float totalHours = 0f;
                totalHours += 0.5f * halfHourTimes;
                totalHours += oneHourTimes;
                TimeSpan totalSpan = new TimeSpan((long)(totalHours * TimeSpan.TicksPerHour));
                // Example: 3 half-hour and 1 one-hour purchases give 2.5 hours, a span of 2h30m,
                // so the call is (2, 31). Minutes + 1 is clamped to 0–60, and a whole-hour total
                // passes 1.
                AppFacade.Instance.GetDataManager().SkillData.AddNormalHintHalfTime((int)totalSpan.TotalHours, Mathf.Clamp(totalSpan.Minutes + 1, 0, 60));
                // Restamping here starts the one-day wait again.
                AppFacade.Instance.GetDataManager().SkillData.PurchaseHintHalfTime = DateTime.Now;
            }
        }
    }

    private void ShowPromoteDialog<T>(DialogType type, IapItem item) where T : Dialog
    {
        IapStore iapStore = AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData.IapStore;
        UiManager.Instance.ShowDialog(type,DialogShow.QUEUE, item);
        AppFacade.Instance.GetDataManager().ShopData.PromotePopupTimes++;
        AppFacade.Instance.GetDataManager().ShopData.PromotePopupTimesPerDay++;
        // Example: with SpecialOfferChangePopupTimes 3, the third popup calls AddPopupProgress,
        // which zeroes the count and moves the rotation to the next item.
        if (AppFacade.Instance.GetDataManager().ShopData.PromotePopupTimes >= Convert.ToInt32(iapStore.SpecialOfferChangePopupTimes))
        {
            AddPopupProgress();
        }
    }

    private void ShowLimitSaleDialog(IapItem item)
    {
        // The limited-sale dialog is shown with a null payload rather than the item, and it
        // replaces the current dialog instead of queuing.
        UiManager.Instance.ShowDialog(DialogType.LimitSale, DialogShow.REPLACE_CURRENT, null);
        AppFacade.Instance.GetDataManager().ShopData.PromotePopupTimes++;
        AppFacade.Instance.GetDataManager().ShopData.PromotePopupTimesPerDay++;
        // Only the first showing activates the sale, stamps its start and starts the countdown.
        // Later showings during the same sale only count popups.
        if (!AppFacade.Instance.GetDataManager().ShopData.LimitSaleIsActive)
        {
            AppFacade.Instance.GetDataManager().ShopData.LimitSaleIsActive = true;
            AppFacade.Instance.GetDataManager().ShopData.LimitSaleActiveTime = DateTime.Now;
            StartUpdateLimitSaleClock();
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.LimitSaleStart);
        }
    }

    public void AddPopupProgress()
    {
        // Progress may grow without bound because GetNextPromoteItemType reads it modulo the order
        // length.
        AppFacade.Instance.GetDataManager().ShopData.PromotePopupTimes = 0;
        AppFacade.Instance.GetDataManager().ShopData.PromotePopupProgress++;
    }

    /// <summary>
    /// 是否弹出促销
    /// </summary>
    private bool IsPopupPromote(IapStore iapStore)
    {
        // 通过等级
        if (AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel + 1 < Convert.ToInt32(iapStore.SpecialOfferPopupBeginLevel))
        {
            return false;
        }

        // 弹框次数
        if (AppFacade.Instance.GetDataManager().ShopData.PromotePopupTimesPerDay >= Convert.ToInt32(iapStore.SpecialOfferPopupMaxTime))
        {
            return false;
        }
        //  达到开始弹出等级
        if (AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel + 1 == Convert.ToInt32(iapStore.SpecialOfferPopupBeginLevel))
        {
            return true;
        }
        //  达到指定关卡数弹出
        if (AppFacade.Instance.GetDataManager().PlayerData.CompleteLevelPerDay == Convert.ToInt32(iapStore.SpecialOfferPopupDailyLevel))
        {
            return true;
        }
        //每完成指定关卡数弹出
        if (iapStore.SpecialOfferPopupCompleteLevel != 0 && AppFacade.Instance.GetDataManager().PlayerData.CompleteLevelPerDay != 0 && AppFacade.Instance.GetDataManager().PlayerData.CompleteLevelPerDay % Convert.ToInt32(iapStore.SpecialOfferPopupCompleteLevel) == 0)
            return true;

        // 达到间隔时间弹出
        if (iapStore.SpecialOfferPopupGapDay != 0 && !AppFacade.Instance.GetDataManager().PlayerData.IsPopupSpecialOffer && AppFacade.Instance.GetDataManager().PlayerData.LoginDays != 0 && AppFacade.Instance.GetDataManager().PlayerData.LoginDays % Convert.ToInt32(iapStore.SpecialOfferPopupGapDay) == 0)
        {
            AppFacade.Instance.GetDataManager().PlayerData.IsPopupSpecialOffer = true;
            return true;
        }

        return false;
    }

    /// <summary>
    /// 获取即将弹出促销项的类型
    /// </summary>
    /// <param name="iapStore"></param>
    public IapItem GetNextPromoteItemType(IapStore iapStore)
    {
        bool isSubscription = AppFacade.Instance.GetDataManager().PlayerData.IsSubscription;
        string iapPopupOrder = iapStore.iapPopupOrder;
        int progress = AppFacade.Instance.GetDataManager().ShopData.PromotePopupProgress;
        // The order lists promotion values, with -1 marking the limited-sale slot.
        List<int> arr = Utils.BuildListFromString<int>(iapPopupOrder, ',');

        // Visits every entry once, starting at progress and wrapping around. Example: for [1,-1,3]
        // with progress 4, indices 1, 2, 0 are tried. An empty list skips the loop and returns
        // null.
        for (int i = progress; i < arr.Count + progress; i++)
        {
            int index = i % (arr.Count);
            int value = arr[index];
            if (value == -1)
            {
                // The limited-sale slot is offered while a sale is active or once its cooldown has
                // passed; otherwise it is skipped.
                if (AppFacade.Instance.GetDataManager().ShopData.LimitSaleIsActive || LimitSaleIsTimeOut())
                {
                    if (AppFacade.Instance.GetDataManager().PlayerData.IsBuy)
                    {
                        //返回已购买的最高价格促销项
                        string itemType = AppFacade.Instance.GetDataManager().GetMaxPriceIapItem();
                        // A buyer with no resolvable highest-price item ends the search with null
                        // instead of falling back to the default offer.
                        if (string.IsNullOrEmpty(itemType))
                        {
                            return null;
                        }
                        IapItem iapItem = iapStore.GetIapItemContainsPurchasedItem(itemType);
                        if (iapItem != null)
                        {
                            return iapItem;
                        }
                    }
                    //返回限时促销项
                    return iapStore.GetDefaultLimitedOfferIapItem();
                }
                continue;
            }

            IapItem promoteItem = null;
            // Players with ads removed get GetPromoteItems; everyone else gets
            // GetPromoteNoAttatchItems.
            if (AppFacade.Instance.GetDataManager().PlayerData.IsRemoveAd)
                promoteItem = iapStore.GetPromoteItems(value, isSubscription);
            else
                promoteItem = iapStore.GetPromoteNoAttatchItems(value, isSubscription);
            if (promoteItem != null)
            {
                // Adding index − progress sets the progress to the matched index. Example:
                // progress 4, match at index 2 gives −2 and stores 2. The progress is left
                // unchanged for the limited-sale slot or when nothing matches.
                int normalizeProgress = index - progress;
                AppFacade.Instance.GetDataManager().ShopData.PromotePopupProgress += normalizeProgress;
                return promoteItem;
            }
        }
        return null;
    }

    /// <summary>
    /// 开始促销倒计时并更新文字
    /// </summary>
    /// <returns></returns>
    private void StartUpdateLimitSaleClock()
    {
        // StopAllCoroutines stops every coroutine on this component, including an earlier
        // countdown, so only one countdown runs at a time.
        StopAllCoroutines();
	    StartCoroutine(UpdateLimitSaleClock());
    }

    private IEnumerator UpdateLimitSaleClock()
    {
        //获取相关时间
        IapStore iapStore = AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData.IapStore;
        // Remaining time is the configured lifetime in hours minus the time since activation.
        // Example: 24 hours with activation 23 hours ago gives 3600 seconds.
        TimeSpan buySpan = DateTime.Now - AppFacade.Instance.GetDataManager().ShopData.LimitSaleActiveTime;
        TimeSpan existSpan = TimeSpan.FromHours(iapStore.LimitedOfferExistTime);
        TimeSpan remainSpan = existSpan - buySpan;
        int remainingTime = (int)remainSpan.TotalSeconds;
        // If the sale is already past its lifetime, the loop is skipped and the end steps run at
        // once.
        while (remainingTime > 0)
        {
            if (onClockProgress != null)
            {
                onClockProgress(remainingTime);
            }
            limitSaleRemainingTime = remainingTime;
            yield return new WaitForSeconds(1f);
            remainingTime--;
        }
        limitSaleRemainingTime = 0;
        // On expiry the rotation advances, the sale flag clears and LimitSaleEnd is fired.
        AddPopupProgress();
        AppFacade.Instance.GetDataManager().ShopData.LimitSaleIsActive = false;
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.LimitSaleEnd);
    }

    private bool LimitSaleIsTimeOut()
    {
        IapStore iapStore = AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData.IapStore;
        TimeSpan BuySpan = DateTime.Now - AppFacade.Instance.GetDataManager().ShopData.LimitSaleActiveTime;
        // True once the elapsed time exceeds lifetime plus gap. Example: lifetime 24 and gap 48
        // gives true after 72 hours since activation.
        return BuySpan.TotalHours - iapStore.LimitedOfferExistTime > iapStore.LimitedOfferGapTime;
    }

    public void BeginSubscriptionTimer()
    {
        if (AppFacade.Instance.GetDataManager().PlayerData.IsSubscription)
        {
            // Only subscribers raise the event that OnSubscriptionTimerBegin handles while this
            // manager is enabled.
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.SubscriptionBeginTimer);
        }
    }

    /// <summary>
    /// 上次更换促销的时间（与上次付费时间分开保存）
    /// </summary>
    private DateTime PromoteChangeTime
    {
        // Defaults to 1970, so before any change the last payment time dominates the interval in
        // OnPurchaseInitSuccessful.
        get { return Utils.GetUPlayerPrefsDate("PromoteChangeTime", new DateTime(1970, 1, 1)); }
        set { Utils.SetUPlayerPrefsDate("PromoteChangeTime", value); }
    }
}
