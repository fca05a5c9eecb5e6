/// <summary>
/// Result codes of the game server (the "code" field of a reply).
/// </summary>
public enum ResponsesCode
{
    ValidateReceiptSuccess = 0,
    ValidateReceiptAuthenticationFail = 1,
    ValidateReceiptOrderRepeat = 2,
    LoginFail = 3,
}
