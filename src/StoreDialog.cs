/*
 * Builds the scrollable in-app store offer list and manages its lifetime. Init shows a loading
 * state while either business request is still running or has failed; otherwise it requests
 * purchasing initialization if needed, picks the item list by ad state and calls Build. Build
 * destroys the objects held in listPoolObj and creates one prefab per item from listPrefabs,
 * indexed by ShopItemType, plus sale header rows and, when folded, a more-offers button that
 * rebuilds unfolded. AutoMove then tweens the content after the show animation, and any key press
 * kills that tween.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EventUtil;
using DG.Tweening;
using U3D = UnityEngine.Object;

public class StoreDialog : ShopBaseDialog
{
    /// <summary>
    /// Each is shifted 45 units down once at start by ReViewIphoneX, when Utils.IsIphoneX is true.
    /// </summary>
    public Transform[] IphonexTransforms;

    public GameObject loadingObj;
    public GameObject content;
    public Transform scrollContent;

    public Transform ShopCoinTransform;

    public AnimationClip dialogShowClip;

    public Animator RubyBalanceAni;

    public ScrollRect scrollRect;

    /// <summary>
    /// Set in Init's non-loading branch; Build reads it, so Build can only run after that branch
    /// has set it.
    /// </summary>
    private List<IapItem> listItems;

    /// <summary>
    /// saleCount is also the item index before which the discount header goes; foldSaleCount only
    /// decides whether the first header appears in folded mode.
    /// </summary>
    private int saleCount;
    private int foldSaleCount;

    /// <summary>
    /// Every object Build created, so the next Build can destroy all of them before rebuilding.
    /// </summary>
    public List<GameObject> listPoolObj = new List<GameObject>();
    /// <summary>
    /// The auto-scroll tween; it is killed on disable and on any key press so it stops when the
    /// player presses anything.
    /// </summary>
    private Tweener tweener;

    public List<GameObject> listPrefabs = new List<GameObject>();

    /// <summary>
    /// Easing for the auto-scroll; the default keys (0,0) to (1,1) make it linear.
    /// </summary>
    public AnimationCurve easeCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

    public float scrollMoveDuration = 0.5f;

    /// <summary>
    /// Kept so OnDestroy can remove the click listener Build added to it.
    /// </summary>
    private GameObject m_MoreOfferObj = null;

    /// <summary>
    /// Opening time; CloseDialog reports the whole seconds between this and the close.
    /// </summary>
    private System.DateTime startDatetime;

    void ReViewIphoneX()
    {
        if (Utils.IsIphoneX())
        {
            for (int i = 0; i < IphonexTransforms.Length; i++)
            {
                // A duration of 0 applies the move at once; the blendable move adds to other moves
                // on the same transform instead of overriding them.
                IphonexTransforms[i].DOBlendableLocalMoveBy(new Vector3(0, -45, 0), 0);
            }
        }
    }

    protected override void Start()
    {
        base.Start();

        ReViewIphoneX();
        // Paired with the removal in OnDestroy.
        EventDispatcher.AddEventListener(GlobalEvents.ShopCoinAniPack, TriggerRubyAni);

        startDatetime = System.DateTime.Now;
        // Counted on every opening, before the shop_group report.
        AppFacade.Instance.GetDataManager().PlayerData.OpenShopTimes++;
        ReportDataManager.shop_group();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        StopAllCoroutines();

        EventDispatcher.RemoveEventListener(GlobalEvents.ShopCoinAniPack, TriggerRubyAni);

        if(m_MoreOfferObj)
        {
            m_MoreOfferObj.GetComponent<Button>().onClick.RemoveListener(ShowMoreOffers);
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (tweener != null)
        {
            tweener.Kill();
        }

        StopAllCoroutines();
    }

    protected override void Init()
    {
        EventDispatcher.TriggerEvent(GlobalEvents.HideBanner);

        RequestState requestUrlState = AppFacade.Instance.GetDataManager().BusinessBehaviorData.RequestUrlState;
        RequestState requestTextState = AppFacade.Instance.GetDataManager().BusinessBehaviorData.RequestTextState;


        // The list is only built when both requests have ended without error; any Requesting or
        // Error state shows the loading object and leaves listItems unset.
        if (requestUrlState == RequestState.Error ||
             requestUrlState == RequestState.Requesting ||
             requestTextState == RequestState.Error ||
             requestTextState == RequestState.Requesting)
        {
            StartLoading();
        }
        else
        {
            // Initialization is only requested when not yet done, so reopening the store doesn't
            // start it again.
            if (!AppFacade.Instance.GetPurchaserManager().IsInitialized())
            {
                AppFacade.Instance.GetPurchaserManager().InitializePurchasing();
            }

            IapStore iapStore = AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData.IapStore;
            bool isSubscription = AppFacade.Instance.GetDataManager().PlayerData.IsSubscription;

            saleCount = iapStore.GetSaleItemsCount(isSubscription);
            foldSaleCount = iapStore.GetFoldSaleItemsCount(isSubscription);
            if (!AppFacade.Instance.GetDataManager().PlayerData.IsRemoveAd)
            {
                listItems = iapStore.GetNoAttatchItems();
            }
            else
            {
                listItems = iapStore.GetAttacthItems();
            }

            Build(iapStore.IsFold);
            StartCoroutine(AutoMove());
        }
    }

    public void Build(bool isFold)
    {
        // Clearing first lets Build run again (ShowMoreOffers does) without duplicating rows.
        for (int i = 0; i < listPoolObj.Count; i++)
        {
            U3D.Destroy(listPoolObj[i]);
        }
        listPoolObj.Clear();

        int count = isFold ? foldSaleCount : saleCount;

        // One sale header goes on top whenever the chosen count is above zero; with zero there are
        // no header rows at all.
        if (count > 0)
        {
            listPoolObj.Add(U3D.Instantiate<GameObject>(listPrefabs[(int)ShopItemType.spaceGift], scrollContent));
        }

        for (int i = 0; i < listItems.Count; i++)
        {
            // The discount header is inserted just before item index saleCount in both modes; e.g.
            // saleCount 3 puts it after items 0, 1 and 2.
            if (count != 0 && i == saleCount)
            {
                listPoolObj.Add(U3D.Instantiate<GameObject>(listPrefabs[(int)ShopItemType.spaceDiscountGift], scrollContent));
            }

            GameObject item = null;
            // IsFirstShown only matters in folded mode, where it decides whether the item gets a
            // row at all (see InstantiatePrefab).
            bool isShown = listItems[i].IsFirstShown;
            switch (listItems[i].iapType)
            {
                case IapType.e_Normal:
                    if (listItems[i].isFestivalSale)
                    {
                        item = InstantiatePrefab(listPrefabs[(int)ShopItemType.festivalItem], scrollContent, isFold, isShown);
                    }
                    else
                    {
                        item = InstantiatePrefab(listPrefabs[(int)ShopItemType.normalItem], scrollContent, isFold, isShown);
                    }
                    break;
                case IapType.e_NoAds:
                    // The no-ads offer gets no row once the player has removed ads.
                    if (!AppFacade.Instance.GetDataManager().PlayerData.IsRemoveAd)
                    {
                        item = InstantiatePrefab(listPrefabs[(int)ShopItemType.adItem], scrollContent, isFold, isShown);
                    }
                    break;
                case IapType.e_Promotion_1:
                case IapType.e_Promotion_2:
                case IapType.e_Promotion_3:
                    item = InstantiatePrefab(listPrefabs[(int)ShopItemType.hintItem], scrollContent, isFold, isShown);
                    break;
                case IapType.e_Promotion_4:
                case IapType.e_Promotion_5:
                case IapType.e_Promotion_6:
                    item = InstantiatePrefab(listPrefabs[(int)ShopItemType.hintCoinItem], scrollContent, isFold, isShown);
                    break;
                // Subscription and limited-sale items get no row here; item stays null and the
                // check below skips them.
                case IapType.e_Subscription:
                    break;
                case IapType.e_LimitSale:
                    break;
                default:
                    break;
            }

            // Items with no row add nothing to listPoolObj and get no component setup.
            if (item == null)
            {
                continue;
            }
            listPoolObj.Add(item);
            ShopBaseItem itemComponent = item.GetComponent<ShopBaseItem>();
            if (itemComponent)
            {
                itemComponent.iapItem = listItems[i];
                // True when the player already removed ads or the item doesn't include no-ads;
                // false only for a no-ads item shown to a player who still sees ads.
                itemComponent.isRemoveAds = AppFacade.Instance.GetDataManager().PlayerData.IsRemoveAd || !itemComponent.iapItem.isNoAds;
                itemComponent.dialog = this;
            }

            scrollContent.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        }

        // The button is added to listPoolObj, so the unfolded rebuild destroys it; Unity's bool
        // check on m_MoreOfferObj is then false, and OnDestroy skips the removal.
        if (isFold)
        {
            m_MoreOfferObj = U3D.Instantiate<GameObject>(listPrefabs[(int)ShopItemType.moreOffersButton], scrollContent);
            if(m_MoreOfferObj)
            {
                m_MoreOfferObj.GetComponent<Button>().onClick.AddListener(ShowMoreOffers);
                listPoolObj.Add(m_MoreOfferObj);
            }
        }
    }

    public override void StartLoading()
    {
        base.StartLoading();
        if (loadingObj != null)
        {
            loadingObj.SetActive(true);
        }
    }

    public override void StopLoading()
    {
        base.StopLoading();
        if (loadingObj != null)
        {
            loadingObj.SetActive(false);
        }
    }

    /// <summary>
    /// Closes and tells the ad manager the shop closed; the back-press path does the same.
    /// </summary>
    public void CloseButtonClick()
    {
        CloseDialog();
        AppFacade.Instance.GetAdManager().OnShopClosed();

        BetaLog.Log.Error("close button click logic");
    }

    protected override void CloseByBackPress()
    {
        base.CloseByBackPress();
        AppFacade.Instance.GetAdManager().OnShopClosed();
    }

    /// <summary>
    /// Every close path ends here: the banner hidden in Init is shown again and the time since
    /// Start is reported in whole seconds, e.g. 95.7 s reports 95.
    /// </summary>
    public override void CloseDialog()
    {
        base.CloseDialog();
        EventDispatcher.TriggerEvent(GlobalEvents.ShowBanner);
        ReportDataManager.ShopResidence((int)System.DateTime.Now.Subtract(startDatetime).TotalSeconds);
    }

    /// <summary>
    /// Rebuilds with isFold false, so every item gets a row whatever its IsFirstShown; it then
    /// restarts the auto-scroll and fires the animator's showMore trigger.
    /// </summary>
    void ShowMoreOffers()
    {
        Build(false);
        StartCoroutine(AutoMove());
        anim.SetTrigger("showMore");
    }

    void TriggerRubyAni()
    {
        RubyBalanceAni.SetTrigger("Shake");
    }

    IEnumerator AutoMove()
    {
        // Waits one physics step so the new rows' layout can settle before the content height is
        // read.
        yield return new WaitForFixedUpdate();

        // The tween only runs when the content is taller than the viewport, and it is delayed by
        // dialogShowClip's length so it follows the opening animation.
        if (scrollRect.content.rect.height > scrollRect.viewport.rect.height)
        {
            tweener = scrollContent.DOLocalMoveY(0f, scrollMoveDuration).SetEase(easeCurve).SetDelay(dialogShowClip.length);
        }
    }

    /// <summary>
    /// Folded mode creates only items marked IsFirstShown and returns null for the rest; unfolded
    /// mode creates every item.
    /// </summary>
    GameObject InstantiatePrefab(GameObject prefab, Transform parent, bool isFold, bool isShown)
    {
        if (isFold)
        {
            if (isShown)
            {
                return U3D.Instantiate<GameObject>(prefab, parent);
            }
        }
        else
        {
            return U3D.Instantiate<GameObject>(prefab, parent);
        }
        return null;
    }

    protected override void Update()
    {
        // Input.anyKeyDown also reports mouse-button presses, so a click stops the auto-scroll
        // too.
        if (Input.anyKeyDown && tweener != null)
        {
            tweener.Kill();
        }

        base.Update();
    }
}
