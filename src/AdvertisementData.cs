/// <summary>
/// Caches three strings from UPlayerPrefs. Each setter updates its field and writes the same key
/// back, so memory and storage stay paired. Initilize must run first; until then the getters return
/// null. IsHasGroupId is captured once in Initilize and is not refreshed when ChannelGroupId is set
/// later. IsHasConversionData checks storage on every read.
/// </summary>
public class AdvertisementData : IData
{
    private string m_ChannelGroupId;
    private string m_ChannelConversion;
    private bool m_IsHasGroupId;
    private string m_appsflyerAllData;
    public AdvertisementData() { }
    public void Initilize()
    {
        m_ChannelGroupId = UPlayerPrefs.GetString("channel_organic", string.Empty);
        m_ChannelConversion = UPlayerPrefs.GetString("channel_conversion", string.Empty);
        m_appsflyerAllData = UPlayerPrefs.GetString("AppsflyerAllData", string.Empty);
        // HasKey tells a stored empty string apart from a key that was never written. GetString
        // returns empty in both cases.
        m_IsHasGroupId = UPlayerPrefs.HasKey("channel_organic");
    }
    public string ChannelGroupId
    {
        get
        {
            return m_ChannelGroupId;
        }
        set
        {
            m_ChannelGroupId = value;
            UPlayerPrefs.SetString("channel_organic", value);
        }
    }
    public string ChannelConversion
    {
        get
        {
            return m_ChannelConversion;
        }
        set
        {
            m_ChannelConversion = value;
            UPlayerPrefs.SetString("channel_conversion", value);
        }
    }
    public bool IsHasGroupId
    {
        get
        {
            return m_IsHasGroupId;
        }
    }
    public bool IsHasConversionData
    {
        get
        {
            return UPlayerPrefs.HasKey("channel_conversion");
        }
    }
    public string AppsflyerAllData
    {
        get
        {
            return m_appsflyerAllData;
        }
        set
        {
            m_appsflyerAllData = value;
            UPlayerPrefs.SetString("AppsflyerAllData", value);
        }
    }
}
