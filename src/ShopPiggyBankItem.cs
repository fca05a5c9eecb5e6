/*
 * Shows the paid piggy-bank offer: the saved coins times a multiplier, a cat picture for the bank
 * level, and a percentage bonus label. The buy button and purchase events are registered in Start
 * and removed in OnDestroy, and a successful purchase moves the credited amount into the success
 * dialog.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class ShopPiggyBankItem : ShopBaseItem
{
    public Text textMultiple;
    public Text textMore;
    public Text textCoins;
    public Sprite[] sprites;
    public Image imageCat;
    public GameObject imageMore;

    protected override void Start()
    {
        Initialize();
        GetComponentInChildren<Button>().onClick.AddListener(BuyProduct);
        EventUtil.EventDispatcher.AddEventListener<IapItem>(GlobalEvents.PurchaseSuccessful, OnPurchaseSucceed);
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.PurchaseFailed, OnPurchaseFailed);
    }

    protected override void OnDestroy()
    {
        // Inactive by now when the dialog is being destroyed.
        GetComponentInChildren<Button>(true).onClick.RemoveListener(BuyProduct);
        EventUtil.EventDispatcher.RemoveEventListener<IapItem>(GlobalEvents.PurchaseSuccessful, OnPurchaseSucceed);
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.PurchaseFailed, OnPurchaseFailed);
    }

    protected override void Initialize()
    {
        base.Initialize();
        var level = AppFacade.Instance.GetDataManager().PiggyBankData.Level;
        var coins = AppFacade.Instance.GetDataManager().PiggyBankData.CurrencyBalance;
        textMultiple.text = iapItem.piggybankmultiple.ToString();
        // Floored as the purchase floors it, so the offer shows exactly the coins it pays.
        textCoins.text = Mathf.FloorToInt(coins * iapItem.piggybankmultiple).ToString();
        textMore.text = CaculateSaleMore();
        // The sprites array needs an entry for every level index.
        imageCat.sprite = sprites[level];
        // The bonus badge appears only once the balance reaches piggybankadjustcoins.
        if (coins < iapItem.piggybankadjustcoins)
        {
            imageMore.SetActive(false);
        }
        else
        {
            imageMore.SetActive(true);
        }
    }

    protected override void ShowSuccessDialog()
    {
        // Takes the credited amount once and zeroes it, so it is shown in only one dialog.
        var coins = AppFacade.Instance.GetDataManager().PiggyBankData.CreditBalance;
        AppFacade.Instance.GetDataManager().PiggyBankData.CreditBalance = 0;
        iapItem.productCoins = coins;
        UiManager.Instance.ShowDialog(DialogType.ShopSuccessDialog, DialogShow.REPLACE_CURRENT, iapItem);
    }

    private string CaculateSaleMore()
    {
        var coins = AppFacade.Instance.GetDataManager().PiggyBankData.CurrencyBalance;
        var price = float.Parse(iapItem.productDollarPrice, CultureInfo.InvariantCulture);
        // Bonus percent measures the multiplied coins against 200 per dollar of price; 1000 coins,
        // multiple 2 and price 4.99 give floor((2000/998 - 1) * 100) = 100%.
        var sale = Mathf.FloorToInt((coins * iapItem.piggybankmultiple / (200f * price) - 1f) * 100f);
        // Never shows less than 5%, even when the formula comes out lower or negative.
        sale = Mathf.Clamp(sale, 5, int.MaxValue);
        return string.Format("{0}%", sale);
    }

    public void Reset()
    {
        // Refreshes the labels after the piggy-bank balance or level changes.
        Initialize();
    }
}
