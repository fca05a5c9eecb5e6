/// <summary>
/// Keys for looking up localized text, all compile-time constants; several values differ from their
/// field names, for example GiftCoin holds Gift_Earned_Des, so refer to them by field.
/// </summary>
public class LanguageKey
{
	public const string CheckConnection = "CHECK_CONNECTION";

	public const string RestoreSuccessful = "RESTORE_SUCCESSFUL";

	public const string PayFail = "Pay_Fail";

	public const string FBConnectLimit = "FB_Connect_Limit";

	public const string FBConnectSuccessful = "FB_Connect_Successful";

	public const string GiftCoin = "Gift_Earned_Des";

	public const string ProgressSyncUseFB = "ProgressSync_UseFB";

	public const string ProgressSyncUseLocal = "ProgressSync_UseLocal";

	public const string ProgressSyncUseFBBtn = "ProgressSync_UseFB_Btn";

	public const string ProgressSyncUseLocalBtn = "ProgressSync_UseLocal_Btn";
}
