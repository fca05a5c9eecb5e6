/*
 * Shows the "best" or "popular" badge on a remove-ads shop entry from the product's flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopRemoveAdItem : ShopBaseItem
{
    public GameObject BestGameObject;
    public GameObject PopularGameObject;

    protected override void Initialize()
    {
        base.Initialize();
        // Both badge objects must be assigned, or no badge is changed.
        if ((BestGameObject == null) || (PopularGameObject == null))
        {
            return;
        }

        // Best takes precedence when both flags are set.
        if (iapItem.isBestIap)
        {
            BestGameObject.SetActive(true);
            PopularGameObject.SetActive(false);
        }
        else if (iapItem.isPopularIap)
        {
            BestGameObject.SetActive(false);
            PopularGameObject.SetActive(true);
        }
        else
        {
            BestGameObject.SetActive(false);
            PopularGameObject.SetActive(false);
        }
    }
}
