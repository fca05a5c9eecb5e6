/*
 * Shows what a finished store purchase granted. The IapItem passed as the dialog's Data fills in
 * the coin amount and each hint count, the no-ads badge follows isNoAds, and Claim just closes the
 * dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using EventUtil;
using DG.Tweening;

public class ShopSuccessDialog : Dialog
{
    public Text DescriptionText;
    public Text CoinText;
    public Text NormalHintText;
    public Text FingerHintText;
    public Text WordHintText;
    public Text SuperHintText;
    public GameObject NoAdsObj;
    protected override void Start()
    {
        base.Start();

        // Data must hold an IapItem, because the cast throws for any other type, so whoever opens
        // this dialog has to pass the purchased item.
        IapItem iapItem = (IapItem)Data;

        DescriptionText.text = string.Format(Language.Get("Gift_Earned_Des"), iapItem.productCoins);
        CoinText.text = iapItem.productCoins.ToString();

        // A hint type the product doesn't grant (count 0 or less) hides the text's parent, so the
        // whole row disappears instead of showing a zero; the same rule repeats for the other
        // three hint types.
        if (iapItem.curHintProduct.productNormalHint > 0){
            NormalHintText.text = iapItem.curHintProduct.productNormalHint.ToString();
        }else{
            NormalHintText.transform.parent.gameObject.SetActive(false);
        }

        if (iapItem.curHintProduct.productFingerHint > 0){
            FingerHintText.text = iapItem.curHintProduct.productFingerHint.ToString();
        }else{
            FingerHintText.transform.parent.gameObject.SetActive(false);
        }

        if (iapItem.curHintProduct.productWordHint > 0){
            WordHintText.text = iapItem.curHintProduct.productWordHint.ToString();
        }else{
            WordHintText.transform.parent.gameObject.SetActive(false);
        }

        if (iapItem.curHintProduct.productSuperHint > 0){
            SuperHintText.text = iapItem.curHintProduct.productSuperHint.ToString();
        }else{
            SuperHintText.transform.parent.gameObject.SetActive(false);
        }

        NoAdsObj.SetActive(iapItem.isNoAds);

        // Reported once per opening, from Start, with the purchased product's id.
        ReportDataManager.shop_iapsuccess_popup(iapItem.productId);
    }


    public void Claim()
    {
        CloseDialog();
    }
}
