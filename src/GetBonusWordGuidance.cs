/*
 * Raises the bonus icon into the prior UI group while the tip is open and returns it to its saved
 * parent and index when the board closes. Confirming logs teach_bonus_full_first and stores
 * noviceguidance_getbonusword through UPlayerPrefs before switching the guide type to None.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetBonusWordGuidance : NoviceGuide
{
    public Transform extraWordIconTrans = null;
    public Transform fakeExtraWordIconTrans;
    public Transform imageContent;
    private Transform MovesWithCollectParent;
    private int MovesWithCollectSibing;


    public GetBonusWordGuidance()
    {

    }
    public void StartGuid()
    {
        MovesWithCollectParent = extraWordIconTrans.parent;
        MovesWithCollectSibing = extraWordIconTrans.GetSiblingIndex();
        PlayMaster.instance.JoinPriorUIGroup(extraWordIconTrans);
    }

	public void GetIt()
	{
        PlayMaster.instance.classicGame.ReportData("teach_bonus_full_first");
        UPlayerPrefs.SetBool("noviceguidance_getbonusword", true);
        Sound.instance.PlayButton(Sound.Button.Default);
		PlayMaster.instance.userGuide.InitUserGuide(UserGuid.GuideType.None);
	}

	public override void CloseBaseBoard()
	{
		// Runs the base closing first, then returns the icon only if one is assigned.
		base.CloseBaseBoard();
		if (extraWordIconTrans != null)
		{
			extraWordIconTrans.SetParent(MovesWithCollectParent);
			extraWordIconTrans.SetSiblingIndex(MovesWithCollectSibing);
		}
	}
}
