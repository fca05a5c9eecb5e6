/*
 * Holds daily reward settings that Newtonsoft fills from JSON. The constructor sets the defaults,
 * so a key missing from the JSON keeps its default. Every value, the flag included, is a string
 * that readers must parse.
 */
using Newtonsoft.Json;

public class DailyRewardData
{
    [JsonProperty("showDailyReward")]

    public string showDailyReward { get; set; }

    [JsonProperty("Rate_HintHalf")]

    public string Rate_HintHalf { get; set; }

    [JsonProperty("Rate_Coin1")]

    public string Rate_Coin1 { get; set; }

    [JsonProperty("Rate_Coin2")]

    public string Rate_Coin2 { get; set; }

    [JsonProperty("Rate_Coin3")]

    public string Rate_Coin3 { get; set; }

    [JsonProperty("Coin1_value")]

    public string Coin1_value { get; set; }

    [JsonProperty("Coin2_value")]

    public string Coin2_value { get; set; }

    [JsonProperty("Coin3_value")]

    public string Coin3_value { get; set; }

    public DailyRewardData()
    {
        this.showDailyReward = "true";
        this.Rate_HintHalf = "40";
        this.Rate_Coin1 = "50";
        this.Rate_Coin2 = "35";
        // The three coin rates default to 50, 35 and 15, which sum to 100.
        this.Rate_Coin3 = "15";
        this.Coin1_value = "10";
        this.Coin2_value = "20";
        this.Coin3_value = "30";
    }
}
