/*
 * Drives the basic hint button. It shows whether the next use is free, comes from a stored count,
 * or costs currency, and it charges in that order when clicked. A paid click picks a target block,
 * either the tutorial's fixed position or a random unfinished one. It then works out which letter
 * that block should hold and finds a cell with that letter in the same area. A coroutine flies an
 * effect to the block, swaps the two cells between their blocks and marks the right letter
 * finished. An input-blocking cover stays on for the whole hint and must be turned off on every
 * exit path.
 */
using BetaLog;
using EventUtil;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NormalHint : HintBase
{
    public Text price;
    public GameObject priceObj;
    public GameObject countObj;
    public GameObject freePriceObj;
    public Text remainCount;
    private ClassicGame classicGame;
    /// <summary>
    /// Start point for the fly effect; each Hint overload sets it before HintLogic runs, and the
    /// coroutine reads it later.
    /// </summary>
    private Transform hintFromTrans;
    /// <summary>
    /// Set by SetOnceFree and cleared by the next CostLogic call; while it is set, the button shows
    /// the free badge and a use costs nothing.
    /// </summary>
    private bool onceFree;

    public void Init(ClassicGame classicGame)
    {
        this.classicGame = classicGame;
        InitPriceStatus();
        InitUserGuideUI();
        // Refreshes the labels whenever the stored hint count changes elsewhere; OnDestroy removes
        // the listener again.
        EventDispatcher.AddEventListener(GlobalEvents.AddNormalHintCount, InitPriceStatus);
    }

    void OnDestroy()
    {
        EventDispatcher.RemoveEventListener(GlobalEvents.AddNormalHintCount, InitPriceStatus);
    }

    public void InitPriceStatus()
    {
        // Only one of the free badge, the remaining count and the price is visible at a time;
        // InitCount decides between count and price.
        if (!onceFree)
        {
            freePriceObj.SetActive(false);
            InitCount();
            
        }
        else
        {
            freePriceObj.SetActive(true);
            priceObj.SetActive(false);
            countObj.SetActive(false);
        }
    }

    public void InitCount()
    {
        int num = AppFacade.Instance.GetDataManager().SkillData.NormalHintRemainCount;

        // A positive stored count hides the price, e.g. 3 shows "3"; at zero the currency price is
        // shown instead.
        if(num > 0)
        {
            countObj.SetActive(true);
            priceObj.SetActive(false);
            remainCount.text = num.ToString();
        }
        else
        {
            countObj.SetActive(false);
            priceObj.SetActive(true);
            InitPrice();
        }
    }

    public void InitPrice()
    {
        price.text = AppFacade.Instance.GetDataManager().SkillData.NormalHintCost.ToString();
    }

    public void SetOnceFree()
    {
        // Refreshing at once swaps the button over to the free badge.
        onceFree = true;
        InitPriceStatus();
    }

    /// <summary>
    /// Pays for one use in fixed priority: free use, then a stored hint, then currency. E.g. with
    /// no free use, count 0, cost 100 and balance 120, the balance is debited to 20 and true is
    /// returned; with balance 80 nothing changes and false is returned.
    /// </summary>
    public bool CostLogic()
    {
        if (onceFree)
        {
            // The free use is spent without recording any consumption statistics.
            onceFree = false;
            return true;
        }

        if(AppFacade.Instance.GetDataManager().SkillData.NormalHintRemainCount > 0)
        {
            AppFacade.Instance.GetDataManager().SkillData.NormalHintRemainCount--;
            // Recorded as one hint consumed with no currency spent.
            AppFacade.Instance.GetDataManager().PropStatisticsData.AddConsume( 1, 0, 0, 0, 0,true, AppFacade.Instance.GetDataManager().LevelData.currentAbsLevel);
            return true;
        }
        else
        {
            int needCost = AppFacade.Instance.GetDataManager().SkillData.NormalHintCost;
            if(AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance >= needCost)
            {
                AppFacade.Instance.GetDataManager().CurrencyData.DebitBalance(needCost);
                // Same record, but carrying the currency amount actually paid.
                AppFacade.Instance.GetDataManager().PropStatisticsData.AddConsume(1, 0, 0, 0,needCost, true, AppFacade.Instance.GetDataManager().LevelData.currentAbsLevel);

                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public void Click()
    {
        BetaLog.Log.Error("normal hint click");
        // Nothing is shown or logged unless payment succeeded; a failed payment opens the shop,
        // replacing the current dialog.
        if (CostLogic())
        {
            GameObject hintEffect = RuntimeEffectPool.instance.NormalHintSelfPool.Allocate();
            hintEffect.transform.position = transform.position;
            hintEffect.SetActive(true);
            
            Hint();
            // Re-run after paying because the free flag or the stored count may have just changed.
            InitPriceStatus();
            
            AppFacade.Instance.GetAdManager().OnHintUsed();
            ReportDataManager.Gameplay_btn_hint(1);

            AppFacade.Instance.GetDataManager().localInfo.HintUse();
            
        }
        else
        {
            UiManager.Instance.ShowDialog(DialogType.Shop, DialogShow.REPLACE_CURRENT);
            ReportDataManager.shop_firstnocoin();
        }

        Sound.instance.PlayButton();
    }
    

    /// <summary>
    /// Picks a word to hint. The first word in any area with more than two unfilled blocks wins;
    /// otherwise a random unfinished word from a random unfinished area is used. Returns null when
    /// the chosen area has no unfinished words.
    /// </summary>
    private WordContent GetHintContent()
    {
        GameArea area = null;

        List<GameArea> areas = new List<GameArea>();
        foreach (var v in classicGame.gameAreaList)
        {
            if (!v.IsFinish())
            {
                areas.Add(v);
            }
        }

        BetaLog.Log.Error("prepgamearea  " + areas.Count);

        // This scan covers every area, finished or not, unlike the list built above.
        foreach (var v in classicGame.gameAreaList)
        {
            foreach (var vv in v.wordContentList)
            {
                if (vv.UnFilledCount() > 2)
                {
                    area = v; break;
                }
            }
            if (area != null) break;
        }

        if (area == null)
        {
            area = areas[Random.Range(0, areas.Count)];
        }

        // 排除掉 已经打完的
        List<WordContent> wordcontent = new List<WordContent>();
        foreach (var v in area.wordContentList)
        {
            if (!v.isFinish)
            {
                wordcontent.Add(v);
            }
        }
        WordContent wordContent = null;
        if (wordcontent.Count > 0) wordContent = wordcontent[Random.Range(0, wordcontent.Count)];
        // Overrides the random pick above whenever the area has an unfinished word with more than
        // two unfilled blocks.
        if (area != null)
        {
            foreach (var v in area.wordContentList)
            {
                if (!v.isFinish && v.UnFilledCount() > 2)
                {
                    wordContent = v; break;
                }
            }
        }
        return wordContent;
    }

    public void Hint()
    {
        // Read before InitUserGuide is called with None, so HintLogic still gets the guided flag
        // for this hint.
        var userGuide = PlayMaster.instance.userGuide.ShowingNormalHintGuide;
        hintFromTrans = transform;
        if (userGuide)
        {
            PlayMaster.instance.classicGame.ReportData("teach_normalhint_use");
            PlayMaster.instance.userGuide.InitUserGuide(UserGuid.GuideType.None);
        }
        HintLogic(userGuide);
    }
    
    public void Hint(Transform fromTransform)
    {
        // Lets another caller start the fly effect from its own transform; this path never uses
        // the tutorial target.
        hintFromTrans = fromTransform;
        HintLogic();
    }

    public void HintLogic(bool userGuide = false)
    {
        PlayMaster.instance.ResetCoverClick();

        // Blocks player input until the coroutine finishes; every early return below disables it
        // again.
        classicGame.forbidenCtrlCover.Enable();
        WordContent wordContent = null;
        Block block = null;
        if (userGuide)
        {
            int x = 0;
            int y = 0;
            // The tutorial target is the board position registered under "hint1", the same name
            // GetHintName returns.
            PlayMaster.instance.classicGame.GetHintPosition("hint1", out x, out y);
            block = PlayMaster.instance.classicGame.GetBlockByCoord(x, y, out wordContent);

            // If the tutorial block's cell can't be controlled, a random unfinished block is used
            // instead.
            if (block != null && !block.cell.CanCtrl())
            {
                block = null;
                wordContent = null;
            }
        }
        
        string answer = string.Empty;

        if (block == null)
        {

            // block  所有 unfinished block
            List<Block> canHints = classicGame.GetUnFinishBlocks();
            if (canHints.Count > 0)
            {
                block = canHints[Random.Range(0, canHints.Count)];
            }

        }
            

        if (block == null)
        {
            classicGame.forbidenCtrlCover.Disable();
            return;
        }
        wordContent = block.wordContent;
        if (wordContent == null)
        {
            classicGame.forbidenCtrlCover.Disable();
            return;
        }

        // A word without a fixed answer takes the first free answer that no word in the area has
        // already fixed.
        if (wordContent.GetFixedAnswer() == string.Empty)
        {
            List<string> allFreeAnswers = wordContent.gameArea.GetListOfFreeAnswers(wordContent);
            foreach (var v in wordContent.gameArea.wordContentList)
            {
                allFreeAnswers.Remove(v.GetFixedAnswer());
            }

            if (allFreeAnswers.Count > 0)
                answer = allFreeAnswers[0];
        }
        else
        {
            answer = wordContent.GetFixedAnswer();
        }
        
        Cell foundCell = null;
        if (answer != string.Empty && block != null)
        {
            // The block's position in its word selects the letter, e.g. answer "CAT" and index 1
            // give 'A'; the area is then searched for a cell holding it.
            int blockIndex = wordContent.blockList.IndexOf(block);
            char charForFound = answer[blockIndex];
            foundCell = wordContent.gameArea.FindASpecificCell(charForFound);
            if(foundCell == null)
            {
                Log.Error("cellfinded is null" + charForFound);
            }
            // If the needed letter sits in another cell, that cell is flagged so EndOperation
            // marks it correct after the swap; if the block already holds it, the cell is finished
            // now.
            if (block.cell != foundCell)
            {
                if(foundCell!= null) foundCell.isHintFinish = true;
            }
            else
            {
                block.cell.SetFinish();
            }
        }

        // An empty answer also ends here, because no cell was searched.
        if (foundCell == null)
        {
            classicGame.forbidenCtrlCover.Disable();
            return;
        }

            // The word's fixed answer is re-checked only after the animation has put the letter in
            // place.
            HintAni(block, foundCell, () => {
                wordContent.CheckFixedAnswer();
            });
        
    }

    public void HintAni(Block blockHinted, Cell cellFinded, System.Action callback)
    {
        StartCoroutine(HintAniCor(blockHinted, cellFinded, callback));
    }

    /// <summary>
    /// Timing runs: fly effect, hit effects at both cells, a 0.5 s pause, the swap, then a 0.3 s
    /// wait that matches EndOperation's move before the area check and the release of the cover.
    /// </summary>
    IEnumerator HintAniCor(Block blockHinted,Cell cellFinded, System.Action callback)
    {

        cellFinded.DragPar.SetActive(true);

        blockHinted.cell.SetStatus(Cell.CellStatusType.select);
        cellFinded.SetStatus(Cell.CellStatusType.select);

        GameObject blockHintedFly = RuntimeEffectPool.instance.NormalHintFlyPool.Allocate();
        blockHintedFly.transform.position = hintFromTrans.position;
        blockHintedFly.SetActive(true);

        // Flies from hintFromTrans, which was set by whichever Hint overload ran.
        blockHintedFly.transform.DOMove(blockHinted.transform.position, PlayMaster.instance.ArtParam.NormalHintFlyTime).SetDelay(0.1f);


        Sound.instance.Play(Sound.Others.HintCost, 1);
        
        yield return new WaitForSeconds(PlayMaster.instance.ArtParam.NormalHintFlyTime);
        Sound.instance.Play(Sound.Others.HintHit, 1);

        GameObject hintEffect = RuntimeEffectPool.instance.NormalHintHitPool.Allocate();
        hintEffect.transform.position = blockHinted.transform.position;
        hintEffect.SetActive(true);

        hintEffect = RuntimeEffectPool.instance.NormalHintHitPool.Allocate();
        hintEffect.transform.position = cellFinded.transform.position;
        hintEffect.SetActive(true);

        yield return new WaitForSeconds(0.5f);


        
        // Different cells mean the right letter is elsewhere and has to be swapped in.
        if (blockHinted.cell != cellFinded)
        {
            SwitchCell(blockHinted.cell, cellFinded);
        }
        else
        {
            blockHinted.cell.SetFinish();
            blockHinted.cell.SetStatus(Cell.CellStatusType.correct);
        }
        
        // 正确的答案应该是被提示的哪一个
        blockHinted.cell.SetFinish();

        yield return new WaitForSeconds(0.3f);
        // The area check runs only after both cells have settled into their new blocks.
        blockHinted.cell.gameArea.CheckAnswer();
        classicGame.forbidenCtrlCover.Disable();
        callback();
        FinishOnceHint();
    }

    /// <summary>
    /// Exchanges the blocks two cells belong to and points each block back at its new cell, so
    /// cellA's old block now holds cellB; both cells then move to their new blocks.
    /// </summary>
    public void SwitchCell(Cell cellA, Cell cellB)
    {
        cellA.ani.enabled = false;
        cellB.ani.enabled = false;

        Block temp = cellA.belongBlock;
        cellA.belongBlock = cellB.belongBlock;
        cellB.belongBlock = temp;

        cellA.belongBlock.cell = cellA;
        cellB.belongBlock.cell = cellB;

        EndOperation(cellA);
        EndOperation(cellB);

        cellA.SetCellScale(1f);
        cellB.SetCellScale(1f);
    }

    public void EndOperation(Cell cell)
    {
        // Reparenting waits for the move to finish; only a cell flagged by HintLogic becomes
        // correct and finished, and the other returns to normal status.
        cell.transform.DOMove(cell.belongBlock.transform.position, 0.3f).OnComplete(() =>
        {
            cell.transform.SetParent(cell.belongBlock.transform);
            cell.DragPar.SetActive(false);
            if (cell.isHintFinish)
            {
                cell.SetStatus(Cell.CellStatusType.correct);
                cell.SetFinish();
            }
            else
            {
                cell.SetStatus(Cell.CellStatusType.normal);
            }
        });
    }

    public override string GetHintName()
    {
        return "hint1";
    }
}
