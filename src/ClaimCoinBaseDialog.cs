/*
 * Base dialog for claiming coins: subclasses decide what a claim click does and how the balance is
 * credited, while ClaimCoins runs the shared sequence of animation, credit and close.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ClaimCoinBaseDialog : Dialog
{
    public Text ClaimText;
    public ClaimCoinComponent CoinComponent;
    public Button ClaimButton;
    protected override void Start()
    {
        base.Start();

        ClaimButton.onClick.AddListener(OnClaimClick);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        ClaimButton.onClick.RemoveListener(OnClaimClick);
    }

    protected virtual void OnClaimClick()
    {
    }

    public override void CloseDialog()
    {
        base.CloseDialog();
    }

    /// <summary>
    /// Lifts the coin counter above other UI, waits for the coins to fly from the claim button plus
    /// 0.3 seconds, credits the balance, and only then schedules the counter to drop back after 2
    /// seconds and closes the dialog.
    /// </summary>
    public IEnumerator ClaimCoins()
    {
        CoinEntrance coinEntrance = GameObject.FindObjectOfType<CoinEntrance>();

        if (PlayMaster.instance != null)
        {
            PlayMaster.instance.JoinHighestUIGroup(coinEntrance.transform);
        }
        
        yield return CoinComponent.PlayCoinAnimation(ClaimButton.transform);
        yield return new WaitForSeconds(0.3f);

        CreditBalance();

        coinEntrance.HideSelfDelay(2f);

        CloseDialog();
    }
    protected virtual void CreditBalance()
    {
    }
}
