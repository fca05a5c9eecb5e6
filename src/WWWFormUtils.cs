/*
 * Builds the WWWForm posted for each remote config. Every form carries the app identifier, the
 * literal platform value android and its matching version constant. Only the business form adds a
 * further field, a group id read from saved shop data, so the DataManager must be ready before
 * that form is built.
 */
using UnityEngine;

public class WWWFormUtils
{
	/// <summary>
	/// 主配置版本(修改后con文件名也要修改)
	/// </summary>
	public const int MainVersion = 1001;
	/// <summary>
	/// 内购配置版本
	/// </summary>
	public const int IapVersion = 2001;
	/// <summary>
	/// 商店广告CTR配置版本
	/// </summary>
	public const int BusinessVersion = 1;

    /// <summary>
    /// Each version constant is sent as the ver field by its own builder below, so changing one
    /// changes the version that request names.
    /// </summary>
    public const int ActivityVersion = 3001;

    public const int BonusConfigVersion = 5001;

    public const int PasslevelConfigVersion = 9001;

    public const int TagConfigVersion = 8001;

    public const int LevelABVersion = 7001;

    public const int UserGuideConfigVersion = 6000;

    /// <summary>
    /// A new form is built on each call, so a caller may add fields without affecting other
    /// requests.
    /// </summary>
    public static WWWForm GetMainForm()
	{
		WWWForm _form = new WWWForm();
		_form.AddField("appid", Application.identifier);
		// The platform is a fixed string rather than a value read at runtime, so builds for any
		// platform send android.
		_form.AddField("platform", "android");
		_form.AddField("ver", MainVersion);
		return _form;
	}

    public static WWWForm GetActivityForm()
    {
        WWWForm _form = new WWWForm();
        _form.AddField("appid", Application.identifier);
        _form.AddField("platform", "android");
        _form.AddField("ver", ActivityVersion);
        return _form;
    }

    public static WWWForm GetBusinessForm()
	{

		WWWForm _form = new WWWForm();
		// RandId is read on each call, so a change to it takes effect with the next business
		// request.
		int groupId = AppFacade.Instance.GetDataManager().ShopData.RandId;
		_form.AddField("appid", Application.identifier);
		_form.AddField("platform", "android");
		_form.AddField("ver", BusinessVersion);
		_form.AddField("groupid", groupId);
		return _form;
	}

	public static WWWForm GetIapForm()
	{
		WWWForm _form = new WWWForm();
		_form.AddField("appid", Application.identifier);
		_form.AddField("platform", "android");
		_form.AddField("ver", IapVersion);
		return _form;
	}

    public static WWWForm GetBonusForm()
    {
        WWWForm _form = new WWWForm();
        _form.AddField("appid", Application.identifier);
        _form.AddField("platform", "android");
        _form.AddField("ver", BonusConfigVersion);
        return _form;
    }

    public static WWWForm GetPasslevelForm()
    {
        WWWForm _form = new WWWForm();
        _form.AddField("appid", Application.identifier);
        _form.AddField("platform", "android");
        _form.AddField("ver", PasslevelConfigVersion);
        return _form;
    }

    public static WWWForm GetTagForm()
    {
        WWWForm _form = new WWWForm();
        _form.AddField("appid", Application.identifier);
        _form.AddField("platform", "android");
        _form.AddField("ver", TagConfigVersion);
        return _form;
    }

    public static WWWForm GetLevelABForm()
    {
        WWWForm _form = new WWWForm();
        _form.AddField("appid", Application.identifier);
        _form.AddField("platform", "android");
        _form.AddField("ver", LevelABVersion);
        return _form;
    }

    public static WWWForm GetHintUserGuideForm()
    {
        WWWForm _form = new WWWForm();
        _form.AddField("appid", Application.identifier);
        _form.AddField("platform", "android");
        _form.AddField("ver", UserGuideConfigVersion);
        return _form;
    }
}
