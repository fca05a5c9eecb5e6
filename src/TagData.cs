/*
 * Wraps change-tag data, created in the constructor so data starts non-null.
 */
using Newtonsoft.Json;

public class TagData
{
    public TagData()
    {
        data = new ChangeTagData();
    }

    [JsonProperty("data")]

    public ChangeTagData data;

    public bool loadonlineConfig;
}
