/*
 * Response envelope whose payload holds a group id and a list of per-level business records.
 */
using System.Collections.Generic;

public class NetSuperData
{
    public NetConfigData data;
    public int code;
}

public class NetConfigData
{
    public string groupId;
    public List<NetBusinessLevel> records;

    /// <summary>
    /// 解密 解密 解密
    /// </summary>
    public void DESEncryptBusiness ()
    {
        // Works in place over records, which must be non-null; a second call would run the already
        // converted values through again.
        for (var i = 0; i < records.Count; i++)
        {
            records[i].DESEncryptProperty();
        }
    }

}

public class NetBusinessLevel
{
    public string initUrl;
    public string userLevel;

    /// <summary>
    /// 解密 解密 解密 解密 解密 解密 
    /// </summary>
    public void DESEncryptProperty()
    {
        // Both fields are overwritten with the result of DesDecryptECB.
        userLevel = DESEncrypt.DesDecryptECB(userLevel);
        initUrl = DESEncrypt.DesDecryptECB(initUrl);
    }
}
