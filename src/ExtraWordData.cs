/*
 * Holds targets and coin rewards for extra words, deserialized by Newtonsoft. The constructor
 * values stay for any key the JSON omits.
 */
using Newtonsoft.Json;

public class ExtraWordData
{
    [JsonProperty("NormalTargetCount")]

    public int NormalTargetCount { get; set; }

    [JsonProperty("NormalReward")]

    public int NormalReward { get; set; }

    [JsonProperty("FirstTargetCount")]

    public int FirstTargetCount { get; set; }

    [JsonProperty("FirstReward")]

    public int FirstReward { get; set; }

    [JsonProperty("SecondTargetCount")]

    public int SecondTargetCount { get; set; }

    [JsonProperty("SecondReward")]

    public int SecondReward { get; set; }

    [JsonProperty("ThirdTargetCount")]

    public int ThirdTargetCount { get; set; }

    [JsonProperty("ThirdReward")]

    public int ThirdReward { get; set; }

    public ExtraWordData()
    {
        this.NormalTargetCount = 30;
        this.NormalReward = 25;
        // The three tiered targets default to 5, 10 and 20, with the normal target at 30. Every
        // reward defaults to 25.
        this.FirstTargetCount = 5;
        this.FirstReward = 25;
        this.SecondTargetCount = 10;
        this.SecondReward = 25;
        this.ThirdTargetCount = 20;
        this.ThirdReward = 25;
    }
}
