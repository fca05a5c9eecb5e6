/*
 * Turns string-valued configuration objects into typed store data and answers the store's lookup
 * queries. IapStore copies its offer settings and builds an IapItemList of IapItem entries. Its
 * query methods then walk that one list, looking at each main item and its optional attacthItem
 * and filtering by type and purchase flags. IapServerProductList and IapServerPruduct hold server
 * price rows and can turn one into an IapItem. IapEncryptData maps a pack and level to a
 * difficulty value, and GameAreaData holds the starting letters and the answers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Every query below reads listStore.listItems, so they all need ConvertToThis to have received a
/// non-null listStore first; otherwise listStore stays null.
/// </summary>
public class IapStore
{
    public IapStore(JsIapStore data)
    {
        ConvertToThis(data);
    }

    public string id { get; set; }

    public string iapPopupOrder { get; set; }
    public ushort SpecialOfferPopupMaxTime { get; set; }
    public ushort SpecialOfferPopupBeginLevel { get; set; }
    public ushort SpecialOfferPopupDailyLevel { get; set; }
    public ushort SpecialOfferPopupCompleteLevel { get; set; }
    public ushort SpecialOfferPopupGapDay { get; set; }
    public ushort SpecialOfferPopupWrongTime { get; set; }
    public ushort SpecialOfferChangeAfterDays { get; set; }
    public ushort SpecialOfferChangePopupTimes { get; set; }

    public float LimitedOfferExistTime { get; set; }
    public float LimitedOfferGapTime { get; set; }

    public string DefaultLimitedOffer { get; set; }

    public ushort SaleSloganShowLevel { get; set; }

    public IapItemList listStore { get; set; }

    public string[] PercentArray { get; set; }

    public ushort PiggyBankMaxCount { get; set; }

    public bool IsFold { get; set; }

    public ushort PiggyBankBeginLevel { get; set; }

    /// <summary>
    /// A field is overwritten only when its source string is non-empty, so empty values keep the
    /// current value (0, false or null on a fresh object). Convert.ToUInt16 throws on non-numeric
    /// text or values above 65535, and float.Parse reads the text with a dot decimal in any culture.
    /// </summary>
    public void ConvertToThis(JsIapStore data)
    {
        if (!string.IsNullOrEmpty(data.id)) { this.id = data.id; }

        if (!string.IsNullOrEmpty(data.iapPopupOrder)) { this.iapPopupOrder = data.iapPopupOrder; }
        if (!string.IsNullOrEmpty(data.SpecialOfferPopupMaxTime)) { this.SpecialOfferPopupMaxTime = Convert.ToUInt16(data.SpecialOfferPopupMaxTime); }
        if (!string.IsNullOrEmpty(data.SpecialOfferPopupBeginLevel)) { this.SpecialOfferPopupBeginLevel = Convert.ToUInt16(data.SpecialOfferPopupBeginLevel); }
        if (!string.IsNullOrEmpty(data.SpecialOfferPopupDailyLevel)) { this.SpecialOfferPopupDailyLevel = Convert.ToUInt16(data.SpecialOfferPopupDailyLevel); }
        if (!string.IsNullOrEmpty(data.SpecialOfferPopupCompleteLevel)) { this.SpecialOfferPopupCompleteLevel = Convert.ToUInt16(data.SpecialOfferPopupCompleteLevel); }
        if (!string.IsNullOrEmpty(data.SpecialOfferPopupGapDay)) { this.SpecialOfferPopupGapDay = Convert.ToUInt16(data.SpecialOfferPopupGapDay); }
        if (!string.IsNullOrEmpty(data.SpecialOfferPopupWrongTime)) { this.SpecialOfferPopupWrongTime = Convert.ToUInt16(data.SpecialOfferPopupWrongTime); }
        if (!string.IsNullOrEmpty(data.SpecialOfferChangeAfterDays)) { this.SpecialOfferChangeAfterDays = Convert.ToUInt16(data.SpecialOfferChangeAfterDays); }
        if (!string.IsNullOrEmpty(data.SpecialOfferChangePopupTimes)) { this.SpecialOfferChangePopupTimes = Convert.ToUInt16(data.SpecialOfferChangePopupTimes); }

        if (!string.IsNullOrEmpty(data.LimitedOfferExistTime)) { this.LimitedOfferExistTime = float.Parse(data.LimitedOfferExistTime, CultureInfo.InvariantCulture); }
        if (!string.IsNullOrEmpty(data.LimitedOfferGapTime)) { this.LimitedOfferGapTime = float.Parse(data.LimitedOfferGapTime, CultureInfo.InvariantCulture); }

        if (!string.IsNullOrEmpty(data.DefaultLimitedOffer)) { this.DefaultLimitedOffer = data.DefaultLimitedOffer; }
        if (!string.IsNullOrEmpty(data.SaleSloganShowLevel)) { this.SaleSloganShowLevel = Convert.ToUInt16(data.SaleSloganShowLevel); }

        if (!string.IsNullOrEmpty(data.PiggyBankMaxCount)) { this.PiggyBankMaxCount = Convert.ToUInt16(data.PiggyBankMaxCount); }
        if (!string.IsNullOrEmpty(data.PiggyBankBeginLevel)) { this.PiggyBankBeginLevel = Convert.ToUInt16(data.PiggyBankBeginLevel); }

        // The flag is stored as an integer string: "0" gives false and any other integer, such as
        // "2", gives true, while text like "true" makes int.Parse throw.
        if (!string.IsNullOrEmpty(data.IsFold)) { this.IsFold = Convert.ToBoolean(int.Parse(data.IsFold)); }

        if (data.listStore != null) this.listStore = new IapItemList(data.listStore);
    }


    /// <summary>
    /// Checks each entry's own productId before its attached item's, so the first list position
    /// with either match wins.
    /// </summary>
    public IapItem GetIapItemById(string itemId)
    {
        for (int i = 0; i < listStore.listItems.Count; i++)
        {
            IapItem iapItem = listStore.listItems[i];
            if (iapItem.productId.Equals(itemId))
            {
                return iapItem;
            }
            if (iapItem.attacthItem != null && iapItem.attacthItem.productId.Equals(itemId))
            {
                return iapItem.attacthItem;
            }
        }
        return null;
    }
    /// <summary>
    /// The index is ignored; the store has a single list, and it is always returned.
    /// </summary>
    public IapItemList GetIapItemListByIndex(int index)
    {
        return listStore;
    }
    /// <summary>
    /// Items whose iapType lies in the enum range from e_OneScoldChespest to e_PowerMax,
    /// subscription excepted, are dropped once they or their attached item are purchased. All other
    /// items are always kept. Reordering IapType changes which items fall in that range.
    /// </summary>
    public List<IapItem> GetNoAttatchItems()
    {
        List<IapItem> listAttatchItems = new List<IapItem>();
        List<IapItem> listIapItem = GetIapItems();
        for (int i = 0; i < listIapItem.Count; i++)
        {
            IapType iapType = listIapItem[i].iapType;
            if (iapType >= IapType.e_OneScoldChespest && iapType <= IapType.e_PowerMax && iapType != IapType.e_Subscription)
            {
                if (listIapItem[i].isPurchaserSucceed) continue;
                if (listIapItem[i].attacthItem != null && listIapItem[i].attacthItem.isPurchaserSucceed) continue;
            }
            listAttatchItems.Add(listIapItem[i]);

        }
        return listAttatchItems;
    }
    /// <summary>
    /// Uses the same purchase filter as GetNoAttatchItems, but each surviving entry is replaced by
    /// its attached item when it has one. The result therefore has one element per kept entry,
    /// taking the attached item where present.
    /// </summary>
    public List<IapItem> GetAttacthItems()
    {
        List<IapItem> listAttatchItems = new List<IapItem>();
        List<IapItem> listIapItem = GetIapItems();
        for (int i = 0; i < listIapItem.Count; i++)
        {
            IapType iapType = listIapItem[i].iapType;
            if (iapType >= IapType.e_OneScoldChespest && iapType <= IapType.e_PowerMax && iapType != IapType.e_Subscription)
            {
                if (listIapItem[i].isPurchaserSucceed) continue;
                if (listIapItem[i].attacthItem != null && listIapItem[i].attacthItem.isPurchaserSucceed) continue;
            }
            if (listIapItem[i].attacthItem != null)
            {
                listAttatchItems.Add(listIapItem[i].attacthItem);
            }
            else
            {
                listAttatchItems.Add(listIapItem[i]);
            }
        }
        return listAttatchItems;
    }
    /// <summary>
    /// Only types in the e_OneScoldChespest..e_PowerMax range are counted. When isSubscription is
    /// false, a subscription counts even if purchased. Example: a purchased subscription, an
    /// unpurchased pack and a purchased pack give 2 for false and 1 for true.
    /// </summary>
    public int GetSaleItemsCount(bool isSubscription)
    {
        int num = 0;
        List<IapItem> listIapItem = GetIapItems();
        {
            for (int i = 0; i < listIapItem.Count; i++)
            {
                IapType iapType = listIapItem[i].iapType;
                if (iapType >= IapType.e_OneScoldChespest && iapType <= IapType.e_PowerMax)
                {
                    if (isSubscription == false && iapType == IapType.e_Subscription)
                    {
                        num++;
                    }
                    else
                    {
                        if (listIapItem[i].isPurchaserSucceed) continue;
                        if ((listIapItem[i].attacthItem != null && listIapItem[i].attacthItem.isPurchaserSucceed)) continue;
                        num++;

                    }
                }
            }
        }
        return num;
    }
    /// <summary>
    /// Counts the same way as GetSaleItemsCount, but an item whose IsFirstShown is false is never
    /// counted, whatever its purchase state.
    /// </summary>
    public int GetFoldSaleItemsCount(bool isSubscription)
    {
        int num = 0;
        List<IapItem> listIapItem = GetIapItems();
        {
            for (int i = 0; i < listIapItem.Count; i++)
            {
                IapType iapType = listIapItem[i].iapType;
                if (iapType >= IapType.e_OneScoldChespest && iapType <= IapType.e_PowerMax)
                {
                    bool isFirstShown = listIapItem[i].IsFirstShown;
                    if (!isFirstShown) continue;
                    if (isSubscription == false && iapType == IapType.e_Subscription)
                    {
                        num++;
                    }
                    else
                    {
                        if (listIapItem[i].isPurchaserSucceed) continue;
                        if ((listIapItem[i].attacthItem != null && listIapItem[i].attacthItem.isPurchaserSucceed)) continue;
                        num++;
                    }

                }
            }
        }
        return num;
    }
    public List<IapItem> GetIapItems()
    {
        return listStore.listItems;
    }
    /// <summary>
    /// A limited sale is returned as the first item of that type even if already bought. Other
    /// types return the first unpurchased main item, and attached items are never looked at.
    /// </summary>
    public IapItem GetPromoteNoAttatchItemsByIapType(IapType promotionType)
    {
        List<IapItem> totalItems = GetIapItems();
        if (promotionType == IapType.e_LimitSale)
        {
            return totalItems.Find(x => x.iapType == promotionType);
        }
        for (int i = 0; i < totalItems.Count; i++)
        {
            IapType type = totalItems[i].iapType;
            if (type == promotionType && totalItems[i].isPurchaserSucceed == false)
                return totalItems[i];
        }
        return null;
    }
    /// <summary>
    /// For an entry with an attached item, only the attached item's type and purchase flag are
    /// tested and the main item is never returned. Entries without one are tested on their own type
    /// and flag.
    /// </summary>
    public IapItem GetPromoteAttatchItemsByIapType(IapType promotionType)
    {
        List<IapItem> totalItems = GetIapItems();
        if (promotionType == IapType.e_LimitSale)
        {
            return totalItems.Find(x => x.iapType == promotionType);
        }
        for (int i = 0; i < totalItems.Count; i++)
        {
            if (totalItems[i].attacthItem != null)
            {
                IapType type = totalItems[i].attacthItem.iapType;
                if (type == promotionType && totalItems[i].attacthItem.isPurchaserSucceed == false)
                    return totalItems[i].attacthItem;
            }
            else
            {
                IapType type = totalItems[i].iapType;
                if (type == promotionType && totalItems[i].isPurchaserSucceed == false)
                    return totalItems[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Matching is by the numeric id, not productId. A match that is rejected (a purchased
    /// non-subscription, or a purchased subscription when isSubsciption is true) does not end the
    /// search, so a later entry with the same id can still be returned.
    /// </summary>
    public IapItem GetPromoteNoAttatchItems(int id, bool isSubsciption)
    {
        List<IapItem> totalItems = GetIapItems();
        for (int i = 0; i < totalItems.Count; i++)
        {
            if (totalItems[i].id == id)
            {
                if (totalItems[i].iapType == IapType.e_LimitSale)
                {
                    return totalItems[i];
                }
                else
                {
                    if (totalItems[i].iapType == IapType.e_Subscription && !isSubsciption)
                    {
                        return totalItems[i];
                    }
                    if (totalItems[i].isPurchaserSucceed == false)
                    {
                        return totalItems[i];
                    }

                }
            }
        }
        return null;
    }
    /// <summary>
    /// Like GetPromoteNoAttatchItems, except that an entry with an attached item yields the
    /// attached item, and only when neither it nor the main item is purchased.
    /// </summary>
    public IapItem GetPromoteItems(int id, bool isSubsciption)
    {
        List<IapItem> totalItems = GetIapItems();
        for (int i = 0; i < totalItems.Count; i++)
        {
            if (totalItems[i].id == id)
            {
                if (totalItems[i].iapType == IapType.e_LimitSale)
                {
                    return totalItems[i];
                }
                else
                {
                    if (totalItems[i].iapType == IapType.e_Subscription && !isSubsciption)
                    {
                        return totalItems[i];
                    }
                    // If either the main or the attached item is purchased, this entry yields
                    // nothing and the loop moves on.
                    if (totalItems[i].attacthItem != null)
                    {
                        if (totalItems[i].attacthItem.isPurchaserSucceed == false && totalItems[i].isPurchaserSucceed == false)
                        {
                            return totalItems[i].attacthItem;
                        }
                    }
                    else if (totalItems[i].isPurchaserSucceed == false)
                    {
                        return totalItems[i];
                    }

                }
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the first item whose preBuyId collection lists the given product; entries with no
    /// preBuyId are skipped.
    /// </summary>
    public IapItem GetIapItemContainsPurchasedItem(string productId)
    {
        List<IapItem> totalItems = GetIapItems();
        for (int i = 0; i < totalItems.Count; i++)
        {
            if (totalItems[i].preBuyId != null && System.Linq.Enumerable.Contains(totalItems[i].preBuyId, productId))
            {
                return totalItems[i];
            }
        }
        return null;
    }
    /// <summary>
    /// When DefaultLimitedOffer was never set it is null, string.Equals(null) is false, and the
    /// method returns null.
    /// </summary>
    public IapItem GetDefaultLimitedOfferIapItem()
    {
        List<IapItem> totalItems = GetIapItems();
        for (int i = 0; i < totalItems.Count; i++)
        {
            if (totalItems[i].productId.Equals(DefaultLimitedOffer))
            {
                return totalItems[i];
            }
            else
            {
                if (totalItems[i].attacthItem != null && totalItems[i].attacthItem.productId.Equals(DefaultLimitedOffer))
                {
                    return totalItems[i].attacthItem;
                }
            }

        }
        return null;
    }
    /// <summary>
    /// The level argument is compared with each piggy-bank item's piggyround, so several items can
    /// be returned for one round and an empty list when none match.
    /// </summary>
    public List<IapItem> GetPiggyBankIapItem(int level)
    {
        List<IapItem> totalItems = GetIapItems();
        List<IapItem> listPiggyBankItems = new List<IapItem>();
        for (int i = 0; i < totalItems.Count; i++)
        {
            if (totalItems[i].iapType == IapType.e_PiggyBank && totalItems[i].piggyround == level)
            {
                listPiggyBankItems.Add(totalItems[i]);
            }
        }
        return listPiggyBankItems;
    }
    /// <summary>
    /// Forwards the same index to every main item and to its attached item, so both stay converted
    /// in step.
    /// </summary>
    public void ConvertIapType(int index)
    {
        List<IapItem> totalItems = GetIapItems();
        for (int i = 0; i < totalItems.Count; i++)
        {
            totalItems[i].ConvertIapType(index);
            if (totalItems[i].attacthItem != null)
            {
                totalItems[i].attacthItem.ConvertIapType(index);
            }
        }
    }
}


/// <summary>
/// Wraps the item list that IapStore queries.
/// </summary>
public class IapItemList
{
    public IapItemList(JsIapItemList data)
    {
        ConvertToThis(data);
    }

    public List<IapItem> listItems { get; set; }
    /// <summary>
    /// Always starts from a fresh list, so null input yields an empty list rather than a null one.
    /// Calling this again discards the items that were built earlier.
    /// </summary>
    public void ConvertToThis(JsIapItemList data)
    {
        listItems = new List<IapItem>();
        if (data == null) return;
        for (int i = 0; i < data.listItems.Count; i++)
        {
            listItems.Add(new IapItem(data.listItems[i]));
        }
    }
}
public class HintProduct
{
    public HintProduct(JsHintProduct data)
    {
        ConvertToThis(data);
    }

    public int productCoins { get; set; }
    public ushort productNormalHint { get; set; }
    public ushort productFingerHint { get; set; }
    public ushort productWordHint { get; set; }
    public ushort productSuperHint { get; set; }
    /// <summary>
    /// Null input leaves every count at its default of 0. Otherwise the same rule as IapStore
    /// applies: empty strings are skipped and bad numbers make Convert throw.
    /// </summary>
    public void ConvertToThis(JsHintProduct data)
    {
        if (data == null) return;
        if (!string.IsNullOrEmpty(data.productCoins)) { this.productCoins = Convert.ToInt32(data.productCoins); }

        if (!string.IsNullOrEmpty(data.productNormalHint)) { this.productNormalHint = Convert.ToUInt16(data.productNormalHint); }
        if (!string.IsNullOrEmpty(data.productFingerHint)) { this.productFingerHint = Convert.ToUInt16(data.productFingerHint); }
        if (!string.IsNullOrEmpty(data.productWordHint)) { this.productWordHint = Convert.ToUInt16(data.productWordHint); }
        if (!string.IsNullOrEmpty(data.productSuperHint)) { this.productSuperHint = Convert.ToUInt16(data.productSuperHint); }
    }
}
/// <summary>
/// listProduct is not set by the constructor and has to be assigned before either lookup is called.
/// </summary>
public class IapServerProductList
{
    public IapServerPruduct[] listProduct;

    #region 服务器价格列表
    public IapServerProductList()
    {
    }
    /// <summary>
    /// A linear scan that returns the first row with the id; later duplicates are unreachable
    /// through this method.
    /// </summary>
    public IapServerPruduct GetProductById(string productId)
    {
        for (int i = 0; i < listProduct.Length; i++)
        {
            if (listProduct[i].id.Equals(productId))
            {
                return listProduct[i];
            }
        }
        return null;
    }
    /// <summary>
    /// When ids repeat, the first row is kept and later ones are skipped, so Add never throws on a
    /// duplicate key.
    /// </summary>
    public Dictionary<string, IapServerPruduct> ConvertToDictionary()
    {
        Dictionary<string, IapServerPruduct> dicProduct = new Dictionary<string, IapServerPruduct>();
        for (int i = 0; i < listProduct.Length; i++)
        {
            if (!dicProduct.ContainsKey(listProduct[i].id))
            {
                dicProduct.Add(listProduct[i].id, listProduct[i]);
            }
        }
        return dicProduct;
    }
    #endregion
}
public class IapServerPruduct
{
    public string id;
    public string productType;
    public string productDollarPrice;
    public string productLocalizedPrice;
    public string productCoins;

    public IapServerPruduct()
    {

    }
    /// <summary>
    /// The id, the prices and the coin count are copied, and productLocalizedPrice goes into
    /// productPrice; the item grants no hints. Convert.ToInt32 turns a null productCoins into 0
    /// but throws on an empty or non-numeric string.
    /// </summary>
    public IapItem ConvertToIapItem()
    {
        return new IapItem
        {
            productId = id,
            curHintProduct = new HintProduct(null),
            productDollarPrice = productDollarPrice,
            productPrice = productLocalizedPrice,
            productCoins = Convert.ToInt32(productCoins)

        };
    }

}
public class IapEncryptData
{

    public List<DayEncryptData> ListDayEncrypt = new List<DayEncryptData>();
    public IapEncryptData()
    {
    }
    /// <summary>
    /// Pack and Level are parsed from strings on each pass, so a malformed row throws before later
    /// rows are checked. With no match the result is 0.2, the same value a default DayEncryptData
    /// holds.
    /// </summary>
    public float GetHard(int pack, int level)
    {
        for (int i = 0; i < ListDayEncrypt.Count; i++)
        {
            if (int.Parse(ListDayEncrypt[i].Pack) == pack && int.Parse(ListDayEncrypt[i].Level) == level)
            {
                return float.Parse(ListDayEncrypt[i].Hard, CultureInfo.InvariantCulture);
            }
        }
        return 0.2f;
    }
}
public class DayEncryptData
{
    public string Pack;
    public string Level;
    public string Hard;

    /// <summary>
    /// A new instance defaults to pack 1, level 1 and a difficulty of 0.2, which matches the
    /// fallback in GetHard.
    /// </summary>
    public DayEncryptData()
    {
        Pack = "1";
        Level = "1";
        Hard = "0.2";
    }
}
public class GameAreaData
{
    //开始游戏时，原始数据
    public string letters;
    public string fixedTag;
    /// <summary>
    /// Starts as an empty list, so callers can add answers without a null check.
    /// </summary>
    public List<string> answers = new List<string>();


    public GameAreaData()
    {
    }
}
