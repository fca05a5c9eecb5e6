/*
 * Store rows. Each value is the index of its prefab in StoreDialog.listPrefabs, so the list must
 * follow this order.
 */
public enum ShopItemType
{
    spaceGift,
    spaceDiscountGift,
    festivalItem,
    normalItem,
    adItem,
    hintItem,
    hintCoinItem,
    moreOffersButton
}
