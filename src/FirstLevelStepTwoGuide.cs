/*
 * Lifts the tiles that pass CanCtrl() and are not pickedUp into the prior UI group and centres a
 * line object between the first two, without a hand, without blocking clicks and without
 * SetFixedBlocks. Confirming logs EventIknow, sets NoviceGuidance_SecondLevel on the data
 * manager's guide data and switches the guide type to None. CloseBaseBoard returns each lifted
 * tile to its saved parent and sibling index.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class FirstLevelStepTwoGuide : NoviceGuide
{
    public GameObject lineObj;
    private List<Vector3> points = new List<Vector3>();
    public float blockMoveScale = 0.9f;
    private Sequence OneTurnSequence;
    public AnimationCurve inCurve;
    /// <summary>
    /// Stays null until InitData runs, and StartGuid iterates it directly, so InitData must come
    /// first.
    /// </summary>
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
            if (block.cell.CanCtrl() && !block.cell.pickedUp)
            {
                handledBlocks.Add(block);
                handledSibings.Add(block.transform.GetSiblingIndex());
                handledBlockParents.Add(block.transform.parent);
                points.Add(block.transform.position);
                PlayMaster.instance.JoinPriorUIGroup(block.transform);
            }
        }

        // With fewer than two eligible tiles, the line keeps whatever position it already had.
        if (points.Count > 1)
		{
			Vector3 p1 = points[0];
			Vector3 p2 = points[1];
			lineObj.transform.position = new Vector3((p1.x + p2.x) / 2, (p1.y + p2.y) / 2, p1.z);
		}
	}

	public void GetIt()
	{
        PlayMaster.instance.classicGame.ReportData("EventIknow");
        Sound.instance.PlayButton(Sound.Button.Default);
		AppFacade.Instance.GetDataManager().UserGuideData.NoviceGuidance_SecondLevel = true;
		PlayMaster.instance.userGuide.InitUserGuide(UserGuid.GuideType.None);
	}

	public override void CloseBaseBoard()
	{
		base.CloseBaseBoard();
        // Last lifted first: each tile's index was read after the tiles before it had left its row.
        for (int i = handledBlocks.Count - 1; i >= 0; i--)
        {
            Block block = handledBlocks[i];
            block.transform.SetParent(handledBlockParents[i]);
            block.transform.SetSiblingIndex(handledSibings[i]);
        }
	}
}
