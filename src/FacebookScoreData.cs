/*
 * Invite friend counts and rewards are comma-separated strings, and both defaults hold five
 * entries.
 */
using Newtonsoft.Json;

public class FacebookScoreData
{
    [JsonProperty("InviteFriendReward")]

    public string InviteFriendReward { get; set; }

    [JsonProperty("InviteFriendCount")]

    public string InviteFriendCount { get; set; }

    public FacebookScoreData()
    {
        this.InviteFriendCount = "5,10,20,40,80";
        this.InviteFriendReward = "25,50,80,100,250";
    }
}
