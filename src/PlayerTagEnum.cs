/*
 * Player tags. The names are stored as text and matched inside attribution channel names, so
 * they are spelt exactly as the configs and channels write them.
 */
public enum PlayerTagEnum
{
    lowcampaign,
    campaign,
    highiap,
    superhighiap,
    user_free
}
