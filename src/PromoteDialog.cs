/*
 * Special-offer popup that binds its single purchase item to the base IapItem and reports the
 * popup on Init. Closing increments PromoteDialogCloseTimes and notifies the ad manager.
 */
using EventUtil;
using UnityEngine;
using UnityEngine.UI;

public class PromoteDialog : ShopBaseDialog
{
	public ShopBaseItem promotionItem;
	public GameObject loadingObj;

	protected override void Init()
	{
		base.Init();
		bool isRemoveAdUser = AppFacade.Instance.GetDataManager().PlayerData.IsRemoveAd;
		promotionItem.iapItem = this.IapItem;
		// True when the player already removed ads or the offered item is not a no-ads pack.
		promotionItem.isRemoveAds = isRemoveAdUser || !(promotionItem.iapItem.isNoAds);
		promotionItem.dialog = this;
		ReportDataManager.shop_specialoffer_popup();
	}

	public override void StartLoading()
	{
		// Base loading runs first, then the local spinner is toggled.
		base.StartLoading();
		//create loading
		if (loadingObj != null)
		{
			loadingObj.SetActive(true);
		}
	}

	public override void StopLoading()
	{
		base.StopLoading();
		//关闭loading
		if (loadingObj != null)
		{
			loadingObj.SetActive(false);
		}
	}

	public override void CloseDialog()
	{
		base.CloseDialog();
		AppFacade.Instance.GetDataManager().PlayerData.PromoteDialogCloseTimes++;
		AppFacade.Instance.GetAdManager().OnPromoteDialogClosed();
	}
}
