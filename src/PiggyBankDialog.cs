/*
 * Shows the piggy bank purchase panel. Init reads the shared ShowingIapList, fetching and caching
 * it by level when empty, and binds its items to the claim item and purchase slots. SetUi then
 * sets the balance, the adjust and limit labels, the fill bar, the marker line and the object
 * group for the current state. The dialog listens for PiggyBankClaim from Start until OnDestroy;
 * OnClaim zeroes the shown balance and disables and resets the slots.
 */
using System.Collections.Generic;
using EventUtil;
using UnityEngine;
using UnityEngine.UI;

public class PiggyBankDialog : ShopBaseDialog
{
	public IapType iapType;

	public List<ShopBaseItem> promotionItemList;

	public ShopBaseItem claimItem;

	public GameObject loadingObj;

	public Text TextCurrency;

	public Text TextAdjustcoins;
	public Text TextLimitcoins;

	public GameObject[] EmptyObjects;
	public GameObject[] LittleObjects;
    public GameObject[] AboveLimitObjects;
    public GameObject[] FullObjects;

    public Image ImageSlider;
    public Image ImageLine;

    public Spine.Unity.SkeletonGraphic SkeletonGraphic;

	/// <summary>
	/// The first list entry; it supplies the adjust and limit values for SetUi and the claim item.
	/// </summary>
	private IapItem _item;
	private List<IapItem> _listItem = new List<IapItem>();


	//宝石宝箱摆放等级
	private readonly string[] _skeletonAnimationArray = new[] {
			"piggerpank1_idle",
			"piggerpank2_idle",
			"piggerpank3_idle",
			"piggerpank3_idle",
			"piggerpank3_idle",
		};

	protected override void Start()
	{
		EventDispatcher.AddEventListener(GlobalEvents.PiggyBankClaim, OnClaim);
		base.Start();
	}

	protected override void OnDestroy()
	{
		EventDispatcher.RemoveEventListener(GlobalEvents.PiggyBankClaim, OnClaim);
		base.OnDestroy();
	}

	protected override void Init()
	{
		bool isRemoveAdUser = AppFacade.Instance.GetDataManager().PlayerData.IsRemoveAd;
		IapStore iapStore = AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData.IapStore;
		int Level = AppFacade.Instance.GetDataManager().PiggyBankData.Level;

		_listItem = AppFacade.Instance.GetDataManager().PiggyBankData.ShowingIapList;
		//显示列表未初始化，重新获取
		if (_listItem == null || _listItem.Count == 0)
		{
			_listItem = iapStore.GetPiggyBankIapItem(Level);
			AppFacade.Instance.GetDataManager().PiggyBankData.ShowingIapList = _listItem;
		}

		// An empty list leaves the dialog unbound and skips SetUi, so no state objects are
		// activated.
		if (_listItem.Count == 0)
		{
			return;
		}
		_item = _listItem[0];

		claimItem.iapItem = _item;
		// One slot per list entry, so promotionItemList must have at least as many entries as the
		// list. isRemoveAds is true when the player already removed ads or the item is not a
		// no-ads pack.
		for (int i = 0; i < _listItem.Count; i++)
		{
			this.promotionItemList[i].iapItem = _listItem[i];
			this.promotionItemList[i].isRemoveAds = isRemoveAdUser || !(_listItem[i].isNoAds);
			this.promotionItemList[i].dialog = this;
		}

		//UI表现
		SetUi();

		//宝石宝箱表现
		if (SkeletonGraphic)
		{
			// Level indexes a five-entry table, so it must be 0–4.
			SkeletonGraphic.AnimationState.SetAnimation(0, _skeletonAnimationArray[Level], false);
		}


	}

	private void SetUi()
	{
        int currentCoins = AppFacade.Instance.GetDataManager().PiggyBankData.CurrencyBalance;
		//UI显示
		int adjustCoini = _item.piggybankadjustcoins;
		int limitCoin = _item.piggybanklimitcoins;
		// Marker position as a fraction of the bar; adjust 50 and limit 200 gives 0.25, which
		// becomes 0.25 × the slider width.
		float sliderAmount = (float)adjustCoini / limitCoin;

		float parentWidth = ImageSlider.GetComponent<RectTransform>().rect.width;
        TextCurrency.text = currentCoins.ToString();
		TextAdjustcoins.text = _item.piggybankadjustcoins.ToString();
		TextLimitcoins.text = _item.piggybanklimitcoins.ToString();
        // Unlike the payout dialog, no 0.1 minimum is applied to the fill here.
        ImageSlider.fillAmount = (float)currentCoins / limitCoin;
		ImageLine.rectTransform.SetRectTransformLocalX(sliderAmount * parentWidth);
		

		//UI/动画显示
		switch (AppFacade.Instance.GetDataManager().PiggyBankData.GetCurrentState(adjustCoini, limitCoin))
		{
			case PiggyBankData.State.Empty:
				SetGameObjectsActive(EmptyObjects, true);
				break;
			case PiggyBankData.State.Little:
				SetGameObjectsActive(LittleObjects, true);
				for (int i = 0; i < promotionItemList.Count; i++)
				{
					promotionItemList[i].GetComponentInChildren<Button>().interactable = false;
				}
				break;
			case PiggyBankData.State.AboveLimit:
				SetGameObjectsActive(AboveLimitObjects, true);
				break;
			case PiggyBankData.State.Full:
				SetGameObjectsActive(FullObjects, true);
				break;

		}
	}

	private void SetGameObjectsActive(GameObject[] objects, bool active)
	{
		for(int i = 0;i < objects.Length; i++)
		{
			objects[i].SetActive(active);
		}
	}

	public override void StartLoading()
	{
		//create loading
		if (loadingObj != null)
		{
			loadingObj.SetActive(true);
		}
	}

	public override void StopLoading()
	{
		//关闭loading
		if (loadingObj != null)
		{
			loadingObj.SetActive(false);
		}
	}

    /// <summary>
    /// Public hook that only raises PiggyBankFinish and does not close the dialog.
    /// </summary>
    public void OnPiggyBankFinish()
    {
        EventDispatcher.TriggerEvent(GlobalEvents.PiggyBankFinish);
    }

	/// <summary>
	/// Disables the buttons and calls Reset only on slots that are ShopPiggyBankItem.
	/// </summary>
	private void OnClaim()
	{
		//左面板宝石置0
		this.TextCurrency.text = "0";
		//按钮置灰
		for (int i = 0; i < promotionItemList.Count; i++)
		{
			promotionItemList[i].GetComponentInChildren<Button>().interactable = false;
			ShopPiggyBankItem spb = promotionItemList[i] as ShopPiggyBankItem;
			if (spb)
			{
				spb.Reset();
			}
		}
	}
}
