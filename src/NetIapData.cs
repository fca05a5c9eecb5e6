/*
 * Response envelope pairing a status code with the IAP config payload.
 */
using Spine;
using LitJson;

public class NetIapData
{
    public NetConfigIapData data;
    public int code;
}
