/*
 * Works like the other single-icon tips but without a hand. StartGuid records where
 * extraWordIconTrans sits and hands it to JoinPriorUIGroup, and CloseBaseBoard puts it back under
 * the saved parent at the saved index.
 */
using UnityEngine;
using UnityEngine.UI;

public class FillBonusGuidance : NoviceGuide
{
    public Transform extraWordIconTrans=null;
    public Transform fakeExtraWordIconTrans;
    public Transform imageContent;
    private Transform MovesWithCollectParent;
    private int MovesWithCollectSibing;


    public FillBonusGuidance()
    {

    }
    public void StartGuid()
    {
        MovesWithCollectParent=extraWordIconTrans.parent;
        MovesWithCollectSibing = extraWordIconTrans.GetSiblingIndex();
        PlayMaster.instance.JoinPriorUIGroup(extraWordIconTrans);
    }

	public void GetIt()
	{
        PlayMaster.instance.classicGame.ReportData("teach_bonus_first");
		// The key noviceguidance_fillbonus belongs to this tip alone; GetBonusWordGuidance writes
		// its own key.
		UPlayerPrefs.SetBool("noviceguidance_fillbonus", true);
		Sound.instance.PlayButton(Sound.Button.Default);
		PlayMaster.instance.userGuide.InitUserGuide(UserGuid.GuideType.None);
	}

	public override void CloseBaseBoard()
	{
		base.CloseBaseBoard();
		// Skips restoring when no icon is assigned, so closing still runs the base behaviour.
		if (extraWordIconTrans != null)
		{
			extraWordIconTrans.SetParent(MovesWithCollectParent);
			extraWordIconTrans.SetSiblingIndex(MovesWithCollectSibing);
		}
	}
}
