/*
 * Shows the bonus hint count and the bonus progress, reading both from the shared bonusData each
 * time one of its refresh methods is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusView : MonoBehaviour
{

    /// <summary>
    /// 是否打开优化（出现使用Bonu道具hint出现底框）
    /// </summary>
    [SerializeField]
    private GameObject noLightGameObject;
    [SerializeField]
    private GameObject hasLightGameObject;
    [SerializeField]
    private Text lighText;

    [SerializeField]
    private Text ProgressText;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// 刷新灯泡数字
    /// </summary>
    public void RefreshUI()
    {
        // With zero hints the no-light object shows instead; otherwise the lit object shows with
        // the count, and the lit text is left untouched at zero.
        if (AppFacade.Instance.GetDataManager().bonusData.BonusLightNum == 0)
        {
            hasLightGameObject.SetActive(false);
            noLightGameObject.SetActive(true);
        }
        else
        {
            hasLightGameObject.SetActive(true);
            noLightGameObject.SetActive(false);
            lighText.text = AppFacade.Instance.GetDataManager().bonusData.BonusLightNum.ToString();
        }

        // Writes current and maximum as "current:max"; for example, 3 and 10 give "3:10".
        ProgressText.text = string.Format("{0}:{1}", AppFacade.Instance.GetDataManager().bonusData.Bonusprogress_currentNum, AppFacade.Instance.GetDataManager().bonusData.Progress_MaxNum);

    }
    /// <summary>
    /// 刷新文本
    /// </summary>
    public void RefreshText()
    {
        ProgressText.text = string.Format("{0}:{1}", AppFacade.Instance.GetDataManager().bonusData.Bonusprogress_currentNum, AppFacade.Instance.GetDataManager().bonusData.Progress_MaxNum);

    }
}
