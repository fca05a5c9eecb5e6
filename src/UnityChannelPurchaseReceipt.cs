/*
 * The Google Play part of a Unity IAP receipt (UnifiedReceipt.Payload): the purchase data JSON and
 * its signature, sent to the game server for validation.
 */
public class UnityChannelPurchaseReceipt
{
    public string json;

    public string signature;
}
