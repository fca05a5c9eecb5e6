/*
 * Selects the tiles whose cell fails CanCtrl(), the reverse of the first-level filter, and hands
 * each one to JoinPriorUIGroup. Their parents and sibling indices go into index-aligned lists that
 * CloseBaseBoard walks to put each tile back. Confirming logs EventIknow and sets
 * Noviceguidance_FiexedLetter on the data manager's guide data before switching the guide type to
 * None.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
///第二关词引导页，告诉玩家固定词和随机词
/// </summary>
public class FixedLettersGuidance : NoviceGuide
{
    private List<Vector3> points = new List<Vector3>();
    private List<Vector3> blockPoints = new List<Vector3>();
    public float blockMoveScale = 0.9f;
    private Sequence OneTurnSequence;
    private Block shakeBlock;
    private List<Block> allBlocks = null;
    private List<Block> handledBlocks = new List<Block>();
    private List<int> handledSibings = new List<int>();
    private List<Transform> handledBlockParents = new List<Transform>();
    public void InitData(List<Block> blocksParam)
    {
        allBlocks = blocksParam;
    }


    public void StartGuid()
    {
        points.Clear();
        foreach (Block block in allBlocks)
        {
            // Only a CanCtrl() result of false selects a tile; pickedUp is not checked here.
            if (!block.cell.CanCtrl())
            {
                handledBlocks.Add(block);
                handledSibings.Add(block.transform.GetSiblingIndex());
                handledBlockParents.Add(block.transform.parent);
                PlayMaster.instance.JoinPriorUIGroup(block.transform);
            }
        }
    }

	public void GetIt()
	{
        PlayMaster.instance.classicGame.ReportData("EventIknow");
        Sound.instance.PlayButton(Sound.Button.Default);
		AppFacade.Instance.GetDataManager().UserGuideData.Noviceguidance_FiexedLetter = true;
		PlayMaster.instance.userGuide.InitUserGuide(UserGuid.GuideType.None);
	}

	public override void CloseBaseBoard()
	{
		base.CloseBaseBoard();
        // Clears the shared guide hand when the board closes.
        PlayMaster.instance.userGuide.ShowHideHand(null);
        for (int i = 0; i < handledBlocks.Count; i++)
        {
            Block block = handledBlocks[i];
            block.transform.SetParent(handledBlockParents[i]);
            block.transform.SetSiblingIndex(handledSibings[i]);
        }
    }
}
