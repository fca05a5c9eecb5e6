/*
 * Loops a hand animation across every tile whose cell passes CanCtrl() and is not pickedUp.
 * StartGuid blocks clicks on all tiles, collects the positions, parents and sibling indices of the
 * eligible ones, lifts them into the prior UI group and passes them to SetFixedBlocks; MoveHand
 * then starts the tween loop. InitData must be called before StartGuid. CloseBaseBoard undoes the
 * reparenting and unblocks every tile.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class FirstLevelGuide : NoviceGuide
{
    public GameObject Hand;
    public GameObject lineObj;
    private List<Vector3> points = new List<Vector3>();
    public float blockMoveScale = 0.9f;
    private Sequence OneTurnSequence;
    public AnimationCurve inCurve;
    private List<Block> allBlocks = new List<Block>();
    private List<Block> handledBlocks = new List<Block>();
    /// <summary>
    /// handledBlocks, handledBlockParents and handledSibings are index-aligned: entry i of each
    /// list belongs to the same tile.
    /// </summary>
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
            // Clicks are blocked on every tile, eligible or not, and CloseBaseBoard unblocks the
            // whole allBlocks list.
            block.cell.forbidenClick(true);
            if (block.cell.CanCtrl() && !block.cell.pickedUp)
            {
                points.Add(block.transform.position);
                handledBlocks.Add(block);
                handledBlockParents.Add(block.transform.parent);
                handledSibings.Add(block.transform.GetSiblingIndex());
                PlayMaster.instance.JoinPriorUIGroup(block.transform);
            }
        }
        PlayMaster.instance.classicGame.SetFixedBlocks(handledBlocks);
        if (points.Count > 1)
        {
            Vector3 p1 = points[0];
            Vector3 p2 = points[1];
            // The line is centred between the first two waypoints and keeps the first tile's z:
            // tiles at (0,0) and (120,60) put it at (60,30).
            lineObj.transform.position = new Vector3((p1.x + p2.x) / 2, (p1.y + p2.y) / 2, p1.z);
        }
        MoveHand();
    }

    private void MoveHand()
    {
        // Kills the running loop and zeroes the hand's alpha before scheduling a new one, so a
        // restart after a pause begins from an invisible hand.
        OneTurnSequence.Kill();
        Hand.GetComponent<CanvasGroup>().alpha = 0;
        StopAllCoroutines();
        Timer.Schedule(this, 0.5f, () =>
        {
            OneTurnMove();
        });
    }

    private void OneTurnMove()
    {
        // With auto-play off, the three tweens are created paused and run only as parts of the
        // sequence; the default is set back to All right after they are built.
        DOTween.defaultAutoPlay = AutoPlay.None;
        Vector3[] waypoints = points.ToArray();
        OneTurnSequence = DOTween.Sequence();
        Tween HandFadeInTween = Hand.GetComponent<CanvasGroup>().DOFade(1, 0.5f);
        Tween HandMoveTween = Hand.transform.DOPath(waypoints, 2, PathType.Linear, PathMode.Full3D, 10, null).SetEase(inCurve);
        Tween HandFadeOutTween = Hand.GetComponent<CanvasGroup>().DOFade(0, 0.2f);
        DOTween.defaultAutoPlay = AutoPlay.All;
        OneTurnSequence.Append(HandFadeInTween);
        OneTurnSequence.Append(HandMoveTween);
        OneTurnSequence.Append(HandFadeOutTween);
        // SetLoops(-1) repeats the fade-in, walk and fade-out without end, and OnStart snaps the
        // hand to the first tile before the first fade.
        OneTurnSequence.Play().SetLoops(-1).OnStart(() =>
        {
            Hand.transform.position = waypoints[0];
        }).OnKill(() =>
        {
            DOTween.defaultAutoPlay = AutoPlay.All;
        }).OnComplete(() =>
        {
            DOTween.defaultAutoPlay = AutoPlay.All;
        });
    }
    private void OnEnable()
    {
        // The hand stays invisible whenever this object is enabled or disabled, until the sequence
        // fades it in.
        Hand.GetComponent<CanvasGroup>().alpha = 0;
    }
    private void OnDisable()
    {
        Hand.GetComponent<CanvasGroup>().alpha = 0;
    }

    public void GetIt()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        PlayMaster.instance.userGuide.InitUserGuide(UserGuid.GuideType.None);
    }

    public override void CloseBaseBoard()
    {
        base.CloseBaseBoard();
        for (int i = 0; i < handledBlocks.Count; i++)
        {
            Block block = handledBlocks[i];
            block.transform.SetParent(handledBlockParents[i]);
            block.transform.SetSiblingIndex(handledSibings[i]);
        }
        foreach (Block block in allBlocks)
        {
            block.cell.forbidenClick(false);
        }
    }

    public override void PauseGuide()
    {
        base.PauseGuide();
        Hand.SetActive(false);
        lineObj.SetActive(false);
    }

    public override void ContinueGuide()
    {
        if (IsPausing)
        {
            Hand.SetActive(true);
            lineObj.SetActive(true);
            MoveHand();
        }
        base.ContinueGuide();
    }
}
