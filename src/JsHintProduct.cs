/// <summary>
/// Holds one hint product's coin and hint counts as strings, which callers must parse themselves.
/// </summary>
public class JsHintProduct
{
    public JsHintProduct()
    {
    }
    public string productCoins{ get; set; }
    public string productNormalHint{ get; set; }
    public string productFingerHint{ get; set; }
    public string productWordHint{ get; set; }
    public string productSuperHint{ get; set; }
}
