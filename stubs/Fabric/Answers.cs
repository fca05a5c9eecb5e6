// Stand-in for Fabric Answers (namespace Fabric.Answers): the purchase event that the game's
// FabricIapEventHandler sends. Nothing leaves the machine; each purchase is kept in Purchases.
using System.Collections.Generic;

namespace Fabric.Answers
{
    public class AnswersPurchase
    {
        public decimal Price;
        public string Currency;
        public string ItemId;
    }

    public static class Answers
    {
        public static readonly List<AnswersPurchase> Purchases = new List<AnswersPurchase>();

        public static void LogPurchase(decimal price, string currency, string itemId)
        {
            Purchases.Add(new AnswersPurchase { Price = price, Currency = currency, ItemId = itemId });
        }
    }
}
