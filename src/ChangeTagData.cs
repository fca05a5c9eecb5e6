/*
 * The online player-tag rules (TagData.data). The four conditions have the form
 * "level:N;installDays:N;openShopTimes:N" (any one met switches the tag); BusinessTags gives the
 * spend range per tag as "tag:low,high;…"; PlayerClickItemTimes is the shop-item click count that
 * raises a campaign player to highiap.
 */
public class ChangeTagData
{
    public string LowcampaignToFreeCondition;

    public string CampaignToFreeCondition;

    public string HighiapToCampaign;

    public string SuperhighiapToCampaign;

    public string BusinessTags;

    public int PlayerClickItemTimes;
}
