/*
 * Base of the dialogs that sell IapItems. Start calls Init once, after the dialog's parameter
 * (an IapItem for the offer dialogs) has been set. The items call StartLoading/StopLoading
 * around a purchase, and switch the close button off while the store works and on again after.
 * A failed purchase ends the loading and lets the player close the dialog again.
 */
using UnityEngine.UI;

public class ShopBaseDialog : Dialog
{
    public Button CloseButton;

    protected IapItem IapItem
    {
        get { return Data as IapItem; }
    }

    protected override void Start()
    {
        base.Start();
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.PurchaseFailed, OnPurchaseFailed);
        Init();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.PurchaseFailed, OnPurchaseFailed);
    }

    protected virtual void OnDisable()
    {
    }

    protected virtual void Init()
    {
    }

    /// <summary>
    /// Each dialog shows its own loading object in its override.
    /// </summary>
    public virtual void StartLoading()
    {
    }

    public virtual void StopLoading()
    {
    }

    public void SetCloseButtonCanClick()
    {
        canClose = true;
        CloseButton.interactable = true;
    }

    /// <summary>
    /// Blocks the close button and the back key while a purchase is running.
    /// </summary>
    public void CloseInteractable()
    {
        canClose = false;
        CloseButton.interactable = false;
    }

    private void OnPurchaseFailed()
    {
        StopLoading();
        SetCloseButtonCanClick();
    }
}
