/*
 * Passes one icon to the shared guide hand through ShowHideHand and lifts that icon into
 * PlayMaster's prior UI group while the tip is open. When the board closes, it clears the hand
 * with ShowHideHand(null) and moves the icon back under its saved parent. StartGuid must run
 * before CloseBaseBoard, because StartGuid records the parent and index that CloseBaseBoard
 * reapplies.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyCoinsRemoveAdGuidance : NoviceGuide
{
    public Transform extraWordIconTrans = null;
    public Transform fakeExtraWordIconTrans;
    public Transform imageContent;
    private Transform MovesWithCollectParent;
    private int MovesWithCollectSibing;


    public BuyCoinsRemoveAdGuidance()
    {

    }
    public void StartGuid()
    {
        PlayMaster.instance.userGuide.ShowHideHand(extraWordIconTrans);
        MovesWithCollectParent = extraWordIconTrans.parent;
        MovesWithCollectSibing = extraWordIconTrans.GetSiblingIndex();
        PlayMaster.instance.JoinPriorUIGroup(extraWordIconTrans);
    }

    public void GetIt()
    {
        // Confirming only plays the click and switches the guide type to None; unlike the bonus
        // tips, it logs no event and stores no flag.
        Sound.instance.PlayButton(Sound.Button.Default);
        PlayMaster.instance.userGuide.InitUserGuide(UserGuid.GuideType.None);
    }

    public override void CloseBaseBoard()
    {
        base.CloseBaseBoard();
        PlayMaster.instance.userGuide.ShowHideHand(null);
        if (extraWordIconTrans != null)
        {
            extraWordIconTrans.SetParent(MovesWithCollectParent);
            extraWordIconTrans.SetSiblingIndex(MovesWithCollectSibing);
        }
    }
}
