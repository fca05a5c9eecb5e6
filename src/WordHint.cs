/*
 * Word hint skill: tapping it enters a selection mode that highlights unfinished words, and
 * picking a word then pays for the hint and animates that word's letters into a correct answer.
 * Payment is taken first from a one-time free use, then from the remaining hint count, then from
 * coins, and the price display follows the same order. Click sets up selection mode, Hint spends
 * and stores the chosen word, HintLogic works out which cells must move, and HintAniCor moves them
 * and finishes the word before CancelStatus restores the layout. Init must be called with the game
 * before any of this, since it stores the game and subscribes to events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class WordHint : HintBase
{
    public Text price;
    public GameObject priceObj;
    public GameObject countObj;
    public GameObject freePriceObj;
    public Text remainCount;
    public GameObject activeIdleEffect;
    /// <summary>
    /// True while selection mode is on, from a successful Click until CancelStatus.
    /// </summary>
    public bool isActive
    {
        get; set;
    }
    ClassicGame classicGame;
    /// <summary>
    /// One pending free use set by SetOnceFree; it takes priority over the hint count and coins,
    /// and CostLogic clears it.
    /// </summary>
    bool onceFree = false;

    /// <summary>
    /// Prepares the guide UI and price display, then subscribes to blank-area clicks and hint-count
    /// changes; OnDestroy removes both listeners.
    /// </summary>
    public void Init(ClassicGame classicGame)
    {
        InitUserGuideUI();
        this.classicGame = classicGame;
        InitPriceStatus();
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.BlankAreaClick, OnBlankAreaClick);
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.AddWordHintCount, InitPriceStatus);
    }
    private void OnDestroy()
    {
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.AddWordHintCount, InitPriceStatus);
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.BlankAreaClick, OnBlankAreaClick);
    }

    /// <summary>
    /// While a free use is pending, only the free badge is shown; otherwise InitCount chooses
    /// between the count and the price.
    /// </summary>
    public void InitPriceStatus()
    {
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

    /// <summary>
    /// With hints left it shows the count and hides the price; at zero it shows the coin price
    /// instead.
    /// </summary>
    public void InitCount()
    {
        int remainCount = AppFacade.Instance.GetDataManager().SkillData.WordHintRemainCount;
        if (remainCount > 0)
        {
            countObj.SetActive(true);
            priceObj.SetActive(false);
            this.remainCount.text = remainCount.ToString();
        }
        else
        {
            countObj.SetActive(false);
            priceObj.SetActive(true);
            InitPrice();
        }
    }

    /// <summary>
    /// Checks the same order as CostLogic without spending anything: a free use, then the hint
    /// count, then enough coins; for example, a cost of 50 with exactly 50 coins passes.
    /// </summary>
    public bool CanBeUsed()
    {
        if (onceFree)
        {
            return true;
        }

        if(AppFacade.Instance.GetDataManager().SkillData.WordHintRemainCount > 0)
        {
            return true;
        }
        int price = AppFacade.Instance.GetDataManager().SkillData.WordHintCost;
        if (AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance >= price)
        {
            return true;
            
        }
        return false;
    }

    /// <summary>
    /// Spends one hint in priority order and returns whether anything was spent. Uses from the
    /// count and from coins are recorded for statistics with the current level, but the free use is
    /// not.
    /// </summary>
    public bool CostLogic()
    {
        if (onceFree)
        {
            onceFree = false;
            return true;
        }

        if(AppFacade.Instance.GetDataManager().SkillData.WordHintRemainCount > 0)
        {
            AppFacade.Instance.GetDataManager().SkillData.WordHintRemainCount--;
            AppFacade.Instance.GetDataManager().PropStatisticsData.AddConsume(0, 0, 1, 0, 0, true, AppFacade.Instance.GetDataManager().LevelData.currentAbsLevel);
            return true;
        }
        ushort price = AppFacade.Instance.GetDataManager().SkillData.WordHintCost;
        if (AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance >= price)
        {
            AppFacade.Instance.GetDataManager().CurrencyData.DebitBalance(price);
            AppFacade.Instance.GetDataManager().PropStatisticsData.AddConsume(0, 0, 1, 0, price, true, AppFacade.Instance.GetDataManager().LevelData.currentAbsLevel);
            return true;
        }
        return false;
    }

    /// <summary>
    /// A click on a blank area leaves selection mode, unless CanCancelStatus still holds it open
    /// during the guide.
    /// </summary>
    public void OnBlankAreaClick()
    {
        if(isActive)
        {
            if(CanCancelStatus())
            {
                CancelStatus();
            }
        }
    }

    public void InitPrice()
    {
        price.text = AppFacade.Instance.GetDataManager().SkillData.WordHintCost.ToString();
    }

    /// <summary>
    /// Toggles selection mode. If no hint can be paid for, it opens the shop instead and changes
    /// nothing else.
    /// </summary>
    public void Click()
    {
        PlayMaster.instance.ResetCoverClick();
        
        if (!CanBeUsed())
        {
            UiManager.Instance.ShowDialog(DialogType.Shop, DialogShow.REPLACE_CURRENT, null);
            return;
        }
        // The cancel mask catches clicks while selecting; CancelStatus turns it off again.
        classicGame.SkillCancelMask.raycastTarget = true;

        // While the reveal guide is showing, the guide is cleared, the use is reported, and the
        // idle effect is not shown.
        var reveaWordHintTeach = PlayMaster.instance.userGuide.ShowingRevealContentHint;

        if (reveaWordHintTeach)
        {
            
            //数据埋点
            PlayMaster.instance.classicGame.ReportData("teach_wordhint_use");

            PlayMaster.instance.userGuide.InitUserGuide(UserGuid.GuideType.None);

        }


        // A second click while already active works as cancel, subject to CanCancelStatus, and
        // never re-enters selection.
        if (isActive)
        {
            if (CanCancelStatus())
            {
                CancelStatus();
            }
            return;
        }
        isActive = true;

        if (!reveaWordHintTeach)
        {
            activeIdleEffect.SetActive(true);
        }


        PlayMaster.instance.PriorMask.enabled = true;


        // In the guide, only the word at the hint3 position is offered, and only if it is not
        // already finished; otherwise testWord stays null and every word is offered below.
        WordContent testWord = null;

          if (reveaWordHintTeach)
        {
            int x = 0;
            int y = 0;
            PlayMaster.instance.classicGame.GetHintPosition("hint3", out x, out y);

            PlayMaster.instance.classicGame.GetBlockByCoord(x, y, out testWord);

            if (testWord != null)
            {
                if (testWord.isFinish)
                {
                    testWord = null;
                }
            }

            if (testWord != null)
            {
                testWord.gameArea.BreakLayout();
                testWord.wordHintMask.SetActive(true);
                //添加层级
                PlayMaster.instance.JoinPriorUIGroup(testWord.transform);

                PlayMaster.instance.userGuide.ShowHideHand(testWord.transform);
            }
        }



        // Every unfinished word in every area gets its mask and is lifted into the prior UI group
        // so it can be picked above the prior mask.
        if (testWord == null)
        {
            foreach (GameArea gameArea in classicGame.gameAreaList)
            {
                gameArea.BreakLayout();
                foreach (WordContent wordContent in gameArea.wordContentList)
                {
                    if (!wordContent.isFinish)
                    {
                        wordContent.wordHintMask.SetActive(true);

                        //添加层级
                        PlayMaster.instance.JoinPriorUIGroup(wordContent.transform);

                    }
                }
            }
        }


        // Any selected cell is reset to normal and cleared, so it does not stay highlighted during
        // word selection.
        if (PlayMaster.instance.cellClickSelected != null)
        {
            PlayMaster.instance.cellClickSelected.SetStatus(Cell.CellStatusType.normal);
            PlayMaster.instance.SetCellClickSelected(null);
        }

        PlayMaster.instance.JoinPriorUIGroup(this.transform);

        ReportDataManager.Gameplay_btn_hint(3);        AppFacade.Instance.GetDataManager().localInfo.HintUse();
        Sound.instance.PlayButton(Sound.Button.Default);
    }

    /// <summary>
    /// Grants the one free use and refreshes the display so the free badge shows at once.
    /// </summary>
    public void SetOnceFree()
    {
        onceFree = true;
        InitPriceStatus();
    }
    /// <summary>
    /// The word chosen in Hint; HintLogic and the animation coroutine both read it.
    /// </summary>
    WordContent wordContent;
    /// <summary>
    /// Runs only if CostLogic spent something. The control cover blocks input until the animation
    /// ends or HintLogic returns early and disables it.
    /// </summary>
    public void Hint(WordContent wordContent)
    {
        if (CostLogic())
        {
            if (PlayMaster.instance.classicGame.RevealwordHintGuideShowed)
            {
                PlayMaster.instance.classicGame.ReportData("teach_wordhint_choose");
            }

            classicGame.forbidenCtrlCover.Enable();
            PlayMaster.instance.userGuide.ShowHideHand(null);
            
            this.wordContent = wordContent;
            HintLogic();
            InitPriceStatus();
            AppFacade.Instance.GetAdManager().OnHintUsed();
            ReportDataManager.Gameplay_btn_hint_3_choose();
        }
    }
    /// <summary>
    /// Collects the word's controllable cells and their letters, then chooses the answer: the
    /// word's fixed answer if it has one, otherwise the first free answer that is not already fixed
    /// on another word in the same area.
    /// </summary>
    public void HintLogic()
    {
        List<Block> blocksHinted = new List<Block>();
        List<char> normalCharWaitForReplace = new List<char>();
        foreach (Block b in wordContent.blockList)
        {
            if (b.cell.CanCtrl())
            {
                blocksHinted.Add(b);
                normalCharWaitForReplace.Add(b.cell.letter);
            }
        }

        string anAnswer = string.Empty;
        if (wordContent.GetFixedAnswer() == string.Empty)
        {
            var answers = wordContent.gameArea.GetListOfFreeAnswers(wordContent);
            foreach (var wc in wordContent.gameArea.wordContentList)
            {
                answers.Remove(wc.GetFixedAnswer());
            }
            if (answers.Count > 0)
            {
                anAnswer = answers[0];
            }
        }
        else {
            anAnswer = wordContent.GetFixedAnswer();
        }
        // With no answer left, input is unblocked and nothing more happens.
        if (anAnswer == string.Empty)
        {
            classicGame.forbidenCtrlCover.Disable();
            return;
        }

        List<char> charsShouldBeSwitch = new List<char>();

        // Each answer letter needed at a hinted position is matched against the word's own
        // letters; a letter the word lacks is queued to be fetched from elsewhere. For example,
        // cells A, T, C with answer CAT need nothing from outside, while cells A, T, X need a C.
        foreach (Block b in blocksHinted)
        {
            b.cell.Pick();

            int index = wordContent.blockList.IndexOf(b);
            char aChar = anAnswer[index];

            if (!normalCharWaitForReplace.Remove(aChar))
            {
                charsShouldBeSwitch.Add(aChar);
            }
        }

        List<Block> otherBlocks = new List<Block>();

        // Each missing letter is taken from a cell found elsewhere in the area; if one cannot be
        // found, the hint stops with input unblocked.
        foreach (char cr in charsShouldBeSwitch)
        {
            Cell cell = wordContent.gameArea.FindASpecificCell(cr);

            if(cell == null)
            {
                BetaLog.Log.Error("cellFinded Label " + cr);
                classicGame.forbidenCtrlCover.Disable();
                return;
            }
            else
            {
                cell.Pick();
                otherBlocks.Add(cell.belongBlock);
            }
        }

        HintAni(blocksHinted, otherBlocks, anAnswer);
    }

    public void HintAni(List<Block> blocksHinted, List<Block> otherBlocks, string anAnswer)
    {
        StartCoroutine(HintAniCor(blocksHinted, otherBlocks, anAnswer));
    }
    /// <summary>
    /// Plays a scanner over the word and spins and enlarges each letter in turn. It then reassigns
    /// cells so that hinted blocks get the answer letters and the other blocks get the leftovers,
    /// and moves each cell to its new block.
    /// </summary>
    IEnumerator HintAniCor(List<Block> blocksHinted, List<Block> otherBlocks, string anAnswer)
    {
        BetaLog.Log.Error("hintani " + blocksHinted.Count+ " "+ otherBlocks.Count + " " + anAnswer);
        // Records that a hint has run, which lets CanCancelStatus allow cancelling during the
        // guide.
        hintFinishedGreatOrEqualOnce = true;

        GameObject wordScaner = RuntimeEffectPool.instance.WordHintScanPool.Allocate();

        PlayMaster.instance.JoinHighestUIGroup(wordScaner.transform);

        wordScaner.transform.position = wordContent.transform.position;
        wordScaner.gameObject.SetActive(true);
        Sound.instance.Play(Sound.Others.WordHintScan, 1.0f);
        
        int letterCount = wordContent.blockList.Count;
        

        // The scan wait grows with word length: the ratio times the letter count, plus the offset.
        yield return new WaitForSeconds(PlayMaster.instance.ArtParam.ScanerScaleRatio * letterCount + PlayMaster.instance.ArtParam.ScanerScaleOffset);

        foreach (Block block in wordContent.blockList)
        {
            block.cell.ani.enabled = false;
            
            block.cell.transform.DORotate(Vector3.zero, PlayMaster.instance.ArtParam.ScanerScaleTime / 2f).OnComplete(()=>{

                if(block.cell.CanCtrl())
                    block.cell.SetStatus(Cell.CellStatusType.selectWithoutPar);
            }); ;
            
            block.cell.transform.DOScale(Vector3.one * 2, PlayMaster.instance.ArtParam.ScanerScaleTime).
                SetEase(PlayMaster.instance.ArtParam.HintScanerScaleCurve);

            yield return new WaitForSeconds(PlayMaster.instance.ArtParam.ScanerInterval);
        }

        yield return new WaitForSeconds(0.5f);


        // cellPool is used up as cells are assigned, while tempCellPool keeps the full set for the
        // move step.
        List<Cell> cellPool = new List<Cell>();
        List<Cell> tempCellPool = new List<Cell>();

        foreach (Block b in blocksHinted)
        {
            cellPool.Add(b.cell);
            tempCellPool.Add(b.cell);
        }

        foreach (Block b in otherBlocks)
        {
            cellPool.Add(b.cell);
            tempCellPool.Add(b.cell);
        }

        // Each hinted block takes the first remaining pooled cell with the letter it needs.
        foreach(Block b in blocksHinted)
        {
            int index = wordContent.blockList.IndexOf(b);
            char aChar = anAnswer[index];

            Cell cell = PickACellByChar(cellPool,aChar);

            BetaLog.Log.Error("...  " + b.cell.letter);

            cell.belongBlock = b;
        }

        // Other blocks take the leftover cells in pool order; each pooled cell came from one of
        // the two block lists, so the counts match.
        foreach(Block b in otherBlocks)
        {
            Cell cell = cellPool[0];
            cell.belongBlock = b;
            cellPool.Remove(cell);
        }

        wordContent.gameArea.BreakLayout();

        foreach(WordContent wc in wordContent.gameArea.wordContentList)
        {
            wc.BreakLayout();
            wc.ResetPicked();
        }

        // Each cell is moved under its new block and tweened to its centre over 0.7 seconds, which
        // matches the wait that follows.
        foreach (Cell cell in tempCellPool)
        {
            cell.belongBlock.cell = cell; 
            cell.transform.SetParent(cell.belongBlock.transform);
            cell.ani.enabled = false;

            PlayMaster.instance.JoinPriorUIGroup(cell.belongBlock.transform);

            cell.SetStatus(Cell.CellStatusType.selectWithoutPar);
            cell.transform.DOLocalMove(Vector3.zero, 0.7f);
            cell.transform.DOScale(Vector3.one * 2.5f, 0.7f).SetEase(PlayMaster.instance.ArtParam.JumpSwitchScaleCurve).OnComplete(()=> {

                cell.SetStatus(Cell.CellStatusType.normal);
            });
        }

        yield return new WaitForSeconds(0.7f);


        // Hinted cells are marked finished, and both sets of blocks go back into their own word
        // layouts.
        foreach(Block b in blocksHinted)
        {
            b.cell.SetFinish();
            b.transform.SetParent(b.wordContent.Layout.transform);
        }
        foreach(Block b in otherBlocks)
        {
            b.transform.SetParent(b.wordContent.Layout.transform);
        }

        // After a short pause the scanner is recycled, input is unblocked, the area checks its
        // answers and selection mode ends.
        yield return new WaitForSeconds(0.1f);
        RuntimeEffectPool.instance.WordHintScanPool.Recycle(wordScaner);
        classicGame.forbidenCtrlCover.Disable();
        wordContent.gameArea.CheckAnswer();
        CancelStatus();
        FinishOnceHint();
    }

    /// <summary>
    /// Returns the first cell with the letter and removes it from the list; if there is none, it
    /// returns null.
    /// </summary>
    public Cell PickACellByChar(List<Cell> cells,char cr)
    {
        Cell choosenCell = null;
        choosenCell = cells.Find(x => x.letter == cr);
        cells.Remove(choosenCell);
        return choosenCell;
    }

    /// <summary>
    /// Leaves selection mode: it puts every word back in its area layout, hides the masks, resets
    /// picks, returns this button under the skill manager and stops the cancel mask catching
    /// clicks.
    /// </summary>
    public void CancelStatus()
    {
        isActive = false;
        activeIdleEffect.SetActive(false);
        PlayMaster.instance.PriorMask.enabled = false;
        foreach (GameArea gameArea in classicGame.gameAreaList)
        {
            foreach (WordContent wordContent in gameArea.wordContentList)
            {
                wordContent.transform.SetParent(gameArea.Layout.transform);
                wordContent.wordHintMask.SetActive(false);

                wordContent.gameArea.ResetPicked();
            }
        }

        transform.SetParent(PlayMaster.instance.classicGame.skillManager.transform);

        classicGame.SkillCancelMask.raycastTarget = false;
    }

    public override string GetHintName()
    {
        return "hint3";
    }

    /// <summary>
    /// Cancelling is allowed whenever the reveal guide flag is unset, and otherwise only after a
    /// hint has run.
    /// </summary>
    bool CanCancelStatus()
    {
        if (!PlayMaster.instance.classicGame.RevealwordHintGuideShowed)
        {
            return true;
        }
        if (hintFinishedGreatOrEqualOnce)
        {
            return true;
        }

        return false;
    }
}
