/*
 * Channel group-id lists (IronSourceEntity.data): each field is a comma-separated list of
 * attribution group ids whose users are tagged highiap, superhighiap or lowcampaign.
 */
public class IronSourceData
{
    public string AppsflyerGroupIdsInHighIap;

    public string AppsflyerGroupIdsInSuperHighIap;

    public string AppsflyerGroupIdsInLowCampaign;
}
