public class JsConfigHint
{
    public string CoinsNormalHint1;//普通提示
    public string CoinsFingerHint2;//指示提示
    public string CoinsWordHint3;//看视频提示
    public string CoinsSuperHint4;//超级提示
}
