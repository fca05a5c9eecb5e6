/*
 * NetIapData.data: the URL of the IAP parameter file (sent DES-encrypted, decrypted in place).
 */
public class NetConfigIapData
{
    public string initUrl { get; set; }
}
