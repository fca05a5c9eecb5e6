/*
 * Highlights a set of tiles together with a bulb, both supplied by InitData. StartGuid places
 * fakeExtraWordIconTrans relative to the bulb, blocks clicks on every tile, lifts the tiles and
 * the bulb into the prior UI group, passes the tiles to SetFixedBlocks and calls
 * EnableForbiddenControl(false). CloseBaseBoard unblocks and reparents them. PauseGuide and
 * ContinueGuide hide and show the line and fakeExtraWordIconTrans.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroupHintGuidance : NoviceGuide
{
    public GameObject lineObj;
    public Transform extraWordIconTrans = null;
    public Transform fakeExtraWordIconTrans;
    private Transform aBulb;
    List<Vector3> points = new List<Vector3>();
    private Transform MovesWithCollectParent;
    private int MovesWithCollectSibing;
    private List<Block> allblocks;
    private List<int> handledSibings = new List<int>();
    private List<Transform> handledBlockParents = new List<Transform>();
    public void InitData(List<Block> blks, Transform abulb)
    {
        allblocks = blks;
        aBulb = abulb;
    }

    public void StartGuid()
    {
        points.Clear();
        // Unlike the first-level guides, every tile in allblocks is taken, with no CanCtrl or
        // pickedUp filter, so points has one entry per tile.
        foreach (Block block in allblocks)
        {
            block.cell.forbidenClick(true);
            handledSibings.Add(block.transform.GetSiblingIndex());
            handledBlockParents.Add(block.transform.parent);
            points.Add(block.transform.position);
            PlayMaster.instance.JoinPriorUIGroup(block.transform);
        }
        if (aBulb != null)
        {
            // fakeExtraWordIconTrans is placed 245 units below the bulb's world position.
            fakeExtraWordIconTrans.position = (aBulb.position) + (new Vector3(0, -245, 0));
            MovesWithCollectParent = aBulb.parent;
            MovesWithCollectSibing = aBulb.GetSiblingIndex();
            PlayMaster.instance.JoinPriorUIGroup(aBulb);
        }
        PlayMaster.instance.classicGame.SetFixedBlocks(allblocks);
        if (points.Count > 1)
        {
            Vector3 p1 = points[0];
            Vector3 p2 = points[1];
            lineObj.transform.position = new Vector3((p1.x + p2.x) / 2, (p1.y + p2.y) / 2, p1.z);
        }
        PlayMaster.instance.userGuide.EnableForbiddenControl(false);
    }

	public override void CloseBaseBoard()
	{
		base.CloseBaseBoard();
        // Last lifted first: each tile's index was read after the tiles before it had left its row.
        for (int i = allblocks.Count - 1; i >= 0; i--)
        {
            Block block = allblocks[i];
            block.cell.forbidenClick(false);
            block.transform.SetParent(handledBlockParents[i]);
            block.transform.SetSiblingIndex(handledSibings[i]);
        }

        if (aBulb != null)
		{
			aBulb.SetParent(MovesWithCollectParent);
			aBulb.SetSiblingIndex(MovesWithCollectSibing);
		}
	}

    public override void PauseGuide()
    {
        base.PauseGuide();
        lineObj.SetActive(false);
        fakeExtraWordIconTrans.gameObject.SetActive(false);
    }

    public override void ContinueGuide()
    {
        // The line and icon return only if IsPausing is set when this runs, and this check happens
        // before base.ContinueGuide.
        if (IsPausing)
        {
            lineObj.SetActive(true);
            fakeExtraWordIconTrans.gameObject.SetActive(true);
        }
        base.ContinueGuide();
    }
}
