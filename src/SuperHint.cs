/*
 * Implements a paid hint that fills several blank blocks at once. The button shows a free-use
 * badge, the remaining stock or the currency price, and it refreshes that display whenever the
 * add-count event fires. Hint first pays through CostLogic. GetBlocksHinted then picks the target
 * blocks. HintLogic works out, per game area, which answer each touched row takes and which other
 * cells must give up letters, and stores one SuperHintMidData per area. The HintAni coroutine
 * moves the cells into place before CheckAnswer validates every area.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using BetaLog;

public class SuperHint : HintBase
{
    public Text price;

    /// <summary>
    /// After InitPriceStatus runs, exactly one of these three is visible: the free badge when
    /// onceFree is set, otherwise the count when stock remains, otherwise the price.
    /// </summary>
    public GameObject priceObj;
    public GameObject countObj;
    public GameObject freePriceObj;

    public Text remainCount;

    private ClassicGame classicGame;

    /// <summary>
    /// Set by SetOnceFree. The next CostLogic call consumes it before stock or currency, and it
    /// takes precedence in the button display.
    /// </summary>
    private bool onceFree = false;

    /// <summary>
    /// Target number of blocks when many are blank; GetBlocksHinted can return fewer or more than
    /// this.
    /// </summary>
    private const int HintCount = 5;

    /// <summary>
    /// HintLogic appends one entry per game area and HintAni reads them. The list is cleared in
    /// Click, not in Hint.
    /// </summary>
    private List<SuperHintMidData> superHintMidDatas = new List<SuperHintMidData>();

    /// <summary>
    /// Pooled animators spawned over the hinted blocks, kept so that all of them can be told to
    /// hide together.
    /// </summary>
    private List<Animator> superAnimatorList = new List<Animator>();

    /// <summary>
    /// classicGame must be set here before Hint is used. The display is set once now and again on
    /// every AddSuperHintCount event until OnDestroy removes the same handler.
    /// </summary>
    public void Init(ClassicGame classicGame)
    {
        InitUserGuideUI();
        this.classicGame = classicGame;
        InitPriceStatus();
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.AddSuperHintCount, InitPriceStatus);
    }

    void OnDestroy()
    {
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.AddSuperHintCount, InitPriceStatus);
    }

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
    /// Stock wins over price: with 2 left the count shows 2 and the price is hidden; at 0 the price
    /// label is refreshed from SuperHintCost.
    /// </summary>
    public void InitCount()
    {

        var superHintRemainCount = AppFacade.Instance.GetDataManager().SkillData.SuperHintRemainCount;

        if (superHintRemainCount > 0)
        {
            countObj.SetActive(true);
            priceObj.SetActive(false);
            remainCount.text = superHintRemainCount.ToString();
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
        price.text = AppFacade.Instance.GetDataManager().SkillData.SuperHintCost.ToString();
    }

    public void SetOnceFree()
    {
        onceFree = true;
        InitPriceStatus();
    }

    /// <summary>
    /// The mid-data list is cleared here because HintLogic only appends to it. In guide mode the
    /// use is reported and the guide is switched off before Hint, which still charges through
    /// CostLogic.
    /// </summary>
    public void Click()
    {
        superHintMidDatas.Clear();



        var userGuideMode = PlayMaster.instance.userGuide.ShowingSuperHint;

        if (userGuideMode)
        {
            PlayMaster.instance.classicGame.ReportData("teach_superhint_use");
            PlayMaster.instance.userGuide.InitUserGuide(UserGuid.GuideType.None);
        }

        Hint(userGuideMode);
    }

    /// <summary>
    /// Pays in this order: the one-time free use, then one unit of stock, then SuperHintCost from
    /// the balance. It returns false only when all three fail, for example with no stock, a cost of
    /// 60 and a balance of 50. Stock and currency payments are both recorded through AddConsume,
    /// the currency case with the amount spent.
    /// </summary>
    public bool CostLogic()
    {
        if (onceFree)
        {
            onceFree = false;
            return true;
        }

        if (AppFacade.Instance.GetDataManager().SkillData.SuperHintRemainCount > 0)
        {
            AppFacade.Instance.GetDataManager().SkillData.SuperHintRemainCount--;
            AppFacade.Instance.GetDataManager().PropStatisticsData.AddConsume(0, 0, 0, 1, 0, true, AppFacade.Instance.GetDataManager().LevelData.currentAbsLevel);
            return true;
        }

        int cost = AppFacade.Instance.GetDataManager().SkillData.SuperHintCost;
        if (AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance >= cost)
        {
            AppFacade.Instance.GetDataManager().CurrencyData.DebitBalance(cost);
            AppFacade.Instance.GetDataManager().PropStatisticsData.AddConsume(0, 0, 0, 1, cost, true, AppFacade.Instance.GetDataManager().LevelData.currentAbsLevel);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// ResetCoverClick runs whether or not payment succeeds. On success the control cover blocks
    /// input while the coroutines run; CheckAnswer or the failure path in HintLogic disables it
    /// again. The price display is refreshed right after payment so that a used badge or stock
    /// count updates.
    /// </summary>
    public void Hint(bool userGuideMode)
    {
        PlayMaster.instance.ResetCoverClick();
        if (CostLogic())
        {
            classicGame.forbidenCtrlCover.Enable();
            HintLogic(GetBlocksHinted(userGuideMode));
            InitPriceStatus();
            AppFacade.Instance.GetAdManager().OnHintUsed();
            ReportDataManager.Gameplay_btn_hint(4);
            AppFacade.Instance.GetDataManager().localInfo.HintUse();
        }
        else
        {
            UiManager.Instance.ShowDialog(DialogType.Shop, DialogShow.REPLACE_CURRENT, null);
        }
    }

    /// <summary>
    /// Chooses which blank blocks the hint fills. In guide mode it uses configured positions;
    /// otherwise it applies one of three rules, picked by how many blanks and unfinished words
    /// there are.
    /// </summary>
    public List<Block> GetBlocksHinted(bool userGuideMode)
    {
        List<WordContent> unFinishContents = classicGame.GetUnFinishContents();

        int unFinishContentCount = unFinishContents.Count;
        // Counts only words whose isFinish is false; this total decides which rule applies below.
        int unFilledBlockCount = 0;

        foreach (WordContent w in unFinishContents)
        {
            if (!w.isFinish)
            {
                unFilledBlockCount += w.UnFilledCount();
            }
        }

        List<Block> result = new List<Block>();

        // Positions come from the hint4 key. Every one of them must map to a controllable block,
        // otherwise the list is emptied and the normal rules below are used.
        if (userGuideMode)
        {
            var userGuideHints = new List<string>();
            var currentHints = AppFacade.Instance.GetDataManager().HintUserGuideData.hintUserGuideOnlineData;
            if (currentHints != null && currentHints.hintPositions.ContainsKey("hint4"))
            {
                userGuideHints = currentHints.hintPositions["hint4"];
            }

            foreach (var hint in userGuideHints)
            {
                int row = 0;
                int col = 0;
                PlayMaster.instance.classicGame.GetRowColNumber(hint, out row, out col);

                WordContent targetContent;
                var block = PlayMaster.instance.classicGame.GetBlockByCoord(row, col, out targetContent);
                if (block != null && block.cell.CanCtrl())
                {
                    result.Add(block);
                }
                else
                {
                    // if one's still there, but another block is filled.
                    break;
                }
            }

            if (userGuideHints.Count <= 0 || result.Count != userGuideHints.Count)
            {
                result.Clear();
            }
        }

        if (result.Count == 0)
        {
            // Five or fewer blanks in total: every controllable block is hinted, so 4 blanks give
            // 4 blocks.
            if (unFilledBlockCount <= HintCount)
            {
                foreach (WordContent w in unFinishContents)
                {
                    foreach (Block b in w.blockList)
                    {
                        if (b.cell.CanCtrl())
                        {
                            result.Add(b);
                        }
                    }
                }
            }
            else
            {
                // At least five unfinished words: one random blank per word, so seven words yield
                // seven blocks, more than HintCount.
                if (unFinishContentCount >= HintCount)
                {
                    foreach (WordContent w in unFinishContents)
                    {
                        result.Add(w.RandomAUnFinishBlock());
                    }
                }
                else
                {
                    // Fewer than five words but more than five blanks: one blank per word, then
                    // random extras until five. For example, 3 words with 4 blanks each give 3
                    // picks, leave 9 in the pool, and set remainCount to 2, so 2 more are drawn.
                    // Because blanks exceed five, the pool is larger than remainCount. This local
                    // shadows the remainCount Text field.
                    int remainCount = HintCount;
                    List<Block> tempBlocks = new List<Block>();
                    foreach (WordContent w in unFinishContents)
                    {
                        tempBlocks.AddRange(w.GetUnFilledBlocks());
                        var block = w.RandomAUnFinishBlock();
                        result.Add(block);
                        tempBlocks.Remove(block);
                        remainCount--;
                    }

                    Log.Error("remainCount" + remainCount);
                    Log.Error("unfilledblockscount" + tempBlocks.Count);
                    for (int i = 0; i < remainCount; i++)
                    {
                        var randomBlock = tempBlocks[UnityEngine.Random.Range(0, tempBlocks.Count)];
                        tempBlocks.Remove(randomBlock);
                        result.Add(randomBlock);
                    }
                    Log.Error("unfilledblockscount 2 ==== " + tempBlocks.Count);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// In each area, hinted blocks must end up holding their row's answer letters, using only
    /// letters already in that area. Letters now in the hinted blocks form a pool. Each needed
    /// letter is taken from the pool, and a letter missing from it is taken from another cell,
    /// whose block then gets a surplus letter. For example, hinted blocks holding A and T that need
    /// C and T find T in the pool, pick C elsewhere, and that block later receives A.
    /// </summary>
    public void HintLogic(List<Block> blocksHinted)
    {
        List<WordContent> wordContentsHinted = new List<WordContent>();

        foreach (var block in blocksHinted)
        {
            // A row appears once even if several of its blocks are hinted.
            if (!wordContentsHinted.Contains(block.wordContent))
            {
                wordContentsHinted.Add(block.wordContent);
            }
        }

        foreach (GameArea g in classicGame.gameAreaList)
        {
            List<Block> blockByHint = new List<Block>();
            List<Block> otherBlocks = new List<Block>();
            List<WordContent> wordsContentInThisArea = new List<WordContent>();
            List<string> answers = new List<string>();
            List<char> charList = new List<char>();

            List<char> charListSecondary = new List<char>();

            foreach (Block b in blocksHinted)
            {
                // charList starts as the letters currently held by the hinted blocks in this area;
                // it is the pool that needed letters are drawn from.
                if (g.blockList.Contains(b))
                {
                    blockByHint.Add(b);
                    charList.Add(b.cell.letter);
                }
            }

            foreach (WordContent w in g.wordContentList)
            {
                if (wordContentsHinted.Contains(w))
                {
                    // A row without a fixed answer takes the first free answer that is not fixed
                    // by any row in the area and not already given to an earlier row in this pass.
                    string fixedString = string.Empty;
                    if (w.GetFixedAnswer() == string.Empty)
                    {
                        List<string> candidate = g.GetListOfFreeAnswers(w);

                        foreach (WordContent ww in g.wordContentList)
                        {
                            candidate.Remove(ww.GetFixedAnswer());
                        }

                        foreach (string s in answers)
                        {
                            candidate.Remove(s);
                        }

                        if (candidate.Count > 0)
                        {
                            fixedString = candidate[0];
                        }
                        else
                        {
                            Log.Error("Error Error!  No Fit Answer");
                            // No answer left for this row: its blocks are not hinted; one whose letter an earlier row took moves as another block.
                            foreach (Block b in w.blockList)
                            {
                                if (blockByHint.Remove(b) && !charList.Remove(b.cell.letter))
                                {
                                    otherBlocks.Add(b);
                                }
                            }
                            continue;
                        }
                    }
                    else
                    {
                        fixedString = w.GetFixedAnswer();
                    }

                    answers.Add(fixedString);

                    foreach (Char c in charList)
                    {
                        Log.Error("===       " + c);
                    }
                    // Every hinted block of the area is picked, but only blocks of row w use up a
                    // pool letter. A needed letter that is missing from the pool goes to
                    // charListSecondary.
                    foreach (Block b in blockByHint)
                    {
                        int index = w.blockList.IndexOf(b);
                        if (index != -1)
                        {
                            Char c = fixedString[index];
                            if (!charList.Remove(c))
                            {
                                Log.Error("needfind" + c);
                                charListSecondary.Add(c);
                            }
                        }
                        b.cell.Pick();
                    }

                    foreach (Char c in charListSecondary)
                    {
                        Log.Error("----      " + c);
                    }

                    // Each missing letter comes from another cell in the area. That cell is picked
                    // and its block joins otherBlocks, which later receive the surplus letters.
                    foreach (Char co in charListSecondary)
                    {
                        Cell temCell = g.FindASpecificCell(co);

                        // Returning here also skips the remaining areas and HintAni, so the cover
                        // is released here because CheckAnswer will not run.
                        if (temCell == null)
                        {
                            Log.Error("cellFinded Null = " + co);
                            // The letter is not left in the area: no letter is hinted.
                            foreach (GameArea area in classicGame.gameAreaList)
                            {
                                area.ResetPicked();
                            }
                            classicGame.forbidenCtrlCover.Disable();
                            return;
                        }
                        else
                        {
                            Log.Error("cellFinded Find = " + co);
                            temCell.Pick();
                            otherBlocks.Add(temCell.belongBlock);
                        }
                    }

                    // Cleared after each row so that the next row's missing letters are resolved
                    // on their own.
                    charListSecondary.Clear();

                    // Added in the same order as answers, which keeps wordContentHinted[i] matched
                    // with answerList[i] in HintAni; a skipped row is added to neither.
                    wordsContentInThisArea.Add(w);

                }
            }

            // An entry is added for every area, even one with no hinted blocks, and HintAni then
            // has nothing to move there.
            superHintMidDatas.Add(new SuperHintMidData(g, wordsContentInThisArea, blockByHint, otherBlocks, answers));
        }
        StartCoroutine(HintAni());
    }
    /// <summary>
    /// Started when the cell tweens begin. The 0.8 s wait outlasts the 0.5 s tweens and the 0.5 s
    /// wait before cells are finished, so areas are checked on their final letters and input is
    /// unblocked only then.
    /// </summary>
    IEnumerator CheckAnswer()
    {
        yield return new WaitForSeconds(0.8f);
        classicGame.forbidenCtrlCover.Disable();
        foreach (GameArea g in classicGame.gameAreaList)
        {
            g.CheckAnswer();
        }
        FinishOnceHint();
    }
    /// <summary>
    /// Plays a pooled animation and sound over each hinted block 0.1 s apart, then highlights the
    /// hinted cells 0.1 s apart, then hides all animations. For each area it reassigns cells to
    /// blocks, tweens them into place, locks the hinted cells and resets picks. It then starts
    /// CheckAnswer, and after 0.5 s it finishes the hinted cells and returns the other cells to
    /// normal.
    /// </summary>
    public IEnumerator HintAni()
    {
        superAnimatorList.Clear();

        foreach (SuperHintMidData data in superHintMidDatas)
        {
            foreach (Block block in data.blocksHinted)
            {
                var ani = RuntimeEffectPool.instance.SuperHintAnimationPool.Allocate();
                ani.gameObject.transform.position = block.transform.position;
                ani.gameObject.SetActive(true);
                superAnimatorList.Add(ani);
                Sound.instance.Play(Sound.Others.SuperHint);
                yield return new WaitForSeconds(0.1f);
            }
        }

        yield return new WaitForSeconds(0.1f);

        foreach (SuperHintMidData data in superHintMidDatas)
        {
            foreach (Block block in data.blocksHinted)
            {
                block.cell.SetStatus(Cell.CellStatusType.selectWithoutPar);
                yield return new WaitForSeconds(0.1f);
            }
        }

        foreach (var ani in superAnimatorList)
        {
            ani.SetTrigger("hide");
        }

        yield return new WaitForSeconds(0.2f);

        foreach (SuperHintMidData data in superHintMidDatas)
        {
            Log.Error(
                "count "+data.blocksHinted.Count + " "+ data.otherBlocks.Count);
            string bHinted = string.Empty;
            string bOthered = string.Empty;
            foreach (Block b in data.blocksHinted)
            {
                bHinted += b.cell.letter.ToString();
            }

            Log.Error(
                "blocksString "+bHinted);

            foreach (Block b in data.otherBlocks)
            {
                bOthered +=b.cell.letter.ToString();
            }
            Log.Error(
                "otherString " +bOthered);

            List<Cell> cellsLeft = new List<Cell>();
            List<Cell> needReOrder = new List<Cell>();

            // Hinted cells are listed before other cells, so when both hold a needed letter,
            // PickACellByChar takes the hinted block's cell first.
            foreach (Block b in data.blocksHinted)
            {
                cellsLeft.Add(b.cell);
                needReOrder.Add(b.cell);
            }
            foreach (Block b in data.otherBlocks)
            {
                cellsLeft.Add(b.cell);
                needReOrder.Add(b.cell);
            }

            // 填入被提示的block
            for (int i = 0; i < data.wordContentHinted.Count; i++)
            {
                foreach (Block b in data.blocksHinted)
                {
                    if (data.wordContentHinted[i].blockList.Contains(b))
                    {
                        int whichOne = data.wordContentHinted[i].blockList.IndexOf(b);
                        // For example, a block at index 2 of a row answered CAT claims a cell
                        // showing T.
                        Char co = data.answerList[i][whichOne];
                        Cell temCell = PickACellByChar(cellsLeft, co);
                        temCell.belongBlock = b;
                    }
                }
            }

            // 填入余下的block
            foreach (Block b in data.otherBlocks)
            {
                // Letters not claimed by hinted blocks go to otherBlocks in list order. The counts
                // match because each other block was added for exactly one missing letter.
                Cell temCell = cellsLeft[0];
                temCell.belongBlock = b;
                cellsLeft.Remove(temCell);
            }


            // Layout groups are switched off so they do not reposition the cells while they are
            // re-parented and tweened.
            data.area.BreakLayout();

            foreach (WordContent w in data.area.wordContentList)
            {
                w.BreakLayout();
            }

            // Each cell is linked both ways, moved under its new block, and tweened from where it
            // was to the block centre over 0.5 s.
            foreach (Cell c in needReOrder)
            {
                c.belongBlock.cell = c;
                c.transform.SetParent(c.belongBlock.transform);
                c.ani.enabled = false;
                PlayMaster.instance.JoinPriorUIGroup(c.belongBlock.transform);
                c.SetStatus(Cell.CellStatusType.selectWithoutPar);
                c.transform.DOLocalMove(Vector3.zero, 0.5f);
                c.transform.DOScale(Vector3.one * 2.5f, 0.51f).SetEase(PlayMaster.instance.ArtParam.JumpSwitchScaleCurve);
            }

            // Locked cells stop counting as unfilled in UnFilledCount and become fixed letters for
            // CheckFixedAnswer.
            foreach (Block b in data.blocksHinted)
            {
                b.cell.SetCanCtrlFalse();
            }

            // The newly locked letters may leave only one matching answer for other rows in the
            // area.
            foreach (WordContent w in data.area.wordContentList)
            {
                w.CheckFixedAnswer();
            }


            data.area.ResetPicked();

        }

        StartCoroutine(CheckAnswer());

        // Matches the 0.5 s move tween, after which cells are finished and blocks go back under
        // their word layouts.
        yield return new WaitForSeconds(0.5f);

        foreach (SuperHintMidData data in superHintMidDatas)
        {
            foreach (Block block in data.blocksHinted)
            {
                block.cell.SetFinish();
                block.transform.SetParent(block.wordContent.Layout.transform);
            }

            foreach (Block block in data.otherBlocks)
            {
                block.cell.SetStatus(Cell.CellStatusType.normal);
                block.transform.SetParent(block.wordContent.Layout.transform);
            }

        }

    }

    /// <summary>
    /// Takes the first cell with the letter out of the list so it cannot be claimed twice. If
    /// nothing matches it returns null and leaves the list unchanged.
    /// </summary>
    public Cell PickACellByChar(List<Cell> cells, char cr)
    {
        Cell temCell = null;
        Log.Error("the cr is " + cr);
        temCell = cells.Find(x => x.letter == cr);
        cells.Remove(temCell);
        if (temCell == null)
        {
            Log.Error("the result is null");
        }
        return temCell;
    }

    /// <summary>
    /// Swaps the blocks of two cells and updates both back-references, so each block's cell points
    /// back at the cell that now belongs to it.
    /// </summary>
    public void SwitchCell(Cell cellA, Cell cellB)
    {
        Block tempBlock = cellA.belongBlock;
        cellA.belongBlock = cellB.belongBlock;
        cellB.belongBlock = tempBlock;
        cellA.belongBlock.cell = cellA;
        cellB.belongBlock.cell = cellB;
    }

    /// <summary>
    /// The same key is used to look up guide positions in GetBlocksHinted.
    /// </summary>
    public override string GetHintName()
    {
        return "hint4";
    }
}
