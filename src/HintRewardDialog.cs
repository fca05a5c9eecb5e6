/*
 * Grants one normal hint each time this dialog starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintRewardDialog : Dialog
{
    protected override void Start()
    {
        base.Start();
        AppFacade.Instance.GetDataManager().SkillData.AddNormalHintCount(1);
    }
}
