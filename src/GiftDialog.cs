/*
 * Shows how many coins were gifted, read from the Data passed in through SetParam.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftDialog : Dialog
{
    public GameObject coinsFly;
    public Transform coinsStartTrans;
    public Text description;
    public GameObject claimButton;

    public GameObject rubyFly;

    private int giftCoins = 0;

    protected override void Start()
    {
        base.Start();
        // Data must be a boxed int; any other value, including null, throws here.
        giftCoins = (int)Data;
        description.text = string.Format(Language.Get("Gift_Earned_Des"), giftCoins);
    }

    public void Claim()
    {
    }
}
