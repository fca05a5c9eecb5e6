/// <summary>
/// Reply of the receipt check: code is a ResponsesCode, order_id the order of the checked purchase,
/// msg true when the purchase is genuine.
/// </summary>
public class ResponseValidateReceipt
{
    public int code;
    public string order_id;
    public bool msg;
}
