using UnityEngine;

/// <summary>
/// 空白区域脚本
/// </summary>
public class BlankAreaScript : MonoBehaviour
{
	/// <summary>
	/// 空白区域点击事件
	/// </summary>
	public void BlankAreaClick()
	{

		EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.BlankAreaClick);
	}
}
