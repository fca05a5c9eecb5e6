/// <summary>
/// Names for the game's managers and services, each equal to its field name; values must stay
/// distinct, since code given only the string cannot tell two equal ones apart.
/// </summary>
public class ManagerName
{
	public const string DataManager = "DataManager";

	public const string DownloadManager = "DownloadManager";

	public const string ResourceManager = "ResourceManager";

	public const string BusinessConfigManager = "BusinessConfigManager";

	public const string PurchaserManager = "PurchaserManager";

	public const string AdManager = "AdManager";

	public const string PromoteManager = "PromoteManager";

	public const string AppsflyerManager = "AppsflyerManager";

	public const string SceneLoadManager = "SceneLoadManager";

	public const string AssetBundleManager = "AssetBundleManager";

	public const string AppRestartManager = "AppRestartManager";

	/// <summary>
	/// Spelled with a capital W in both field and value; NetworkManager would not match.
	/// </summary>
	public const string NetWorkManager = "NetWorkManager";

	public const string LevelRewardManager = "LevelRewardManager";

	public const string LocalNotification = "LocalNotification";

	public const string KeyEventManager = "KeyEventManager";

	public const string TimersManager = "TimersManager";
}
