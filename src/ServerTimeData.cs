/*
 * Server time response; NetTime's time string stays "0" unless JSON sets it.
 */
using Newtonsoft.Json;

public class ServerTimeData
{
    public NetTime data;
    public int code;
}

public class NetTime
{
    [JsonProperty("time")]

    public string time { get; set; }

    public NetTime()
    {
        this.time = "0";
    }

}
