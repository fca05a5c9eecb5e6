/*
 * Email code settings whose constructor defaults stay for omitted JSON keys; Levels is a
 * comma-separated string.
 */
using Newtonsoft.Json;

public class EmailCodeConfig
{
    [JsonProperty("Enable")]

    public bool Enable { get; set; }

    [JsonProperty("Levels")]

    public string Levels { get; set; }

    [JsonProperty("RewardCoins")]

    public int RewardCoins { get; set; }

    public EmailCodeConfig()
    {
        this.Enable = true;
        this.Levels = "15,25";
        this.RewardCoins = 1000;
    }
}
