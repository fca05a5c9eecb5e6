/*
 * Runs one word-puzzle level: it builds a game area for each AreaInfo, scales the board by its
 * longest answer and its number of answers, restores saved letters, plays the cell intro and then
 * starts the novice guide. CheckWin stops the guide, saves progress and records timing for
 * reports. Once every area is finished, it plays the win sequence and opens the win dialog. Guide
 * decisions compare CurrentLevel with unlock levels from the online hint config through
 * GetHintUnlocklevel, together with flags in player data, preferences and fields of this instance.
 * Blocks are found either through their area or through a global row and column that run across
 * all areas in order, and the skill, combo and bonus-word components receive this instance in
 * InitComponent.
 */
using DG.Tweening;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClassicGame : MonoBehaviour
{
    public WordContent wordContentPrefab;
    public GameArea gameAreaPrefab;

    public Block blockPrefab;
    public Cell cellPrefab;
    public Text levelNameText;
    public GameObject winEffect;
    public ForbidenCtrlCover forbidenCtrlCover;
    public Image SkillCancelMask;
    public Image winFadeMask;
    public WinDialog winDialog;
    public CanvasGroup PlayTableCanvasGroup;
    public CanvasGroup BottonAreaCanvasGroup;
    public BonuswordComponent BonuswordComponent;

    public SkillManager skillManager;
    public ComboManager comboManager;

    /// <summary>
    /// Filled by InitGameArea in AreaInfo order. That order fixes the layout of the saved letters
    /// and the numbering of global rows in GetBlockByCoord.
    /// </summary>
    [HideInInspector]
    public List<GameArea> gameAreaList;
    /// <summary>
    /// Cells in display order; CellAppearAnimation reveals them from last to first.
    /// </summary>
    public List<Cell> allCellSorted = new List<Cell>();
    /// <summary>
    /// Cells that get the "lock" trigger once every cell has appeared.
    /// </summary>
    public List<Cell> preLockCells = new List<Cell>();

    [HideInInspector]
    public string[] answerList;
    public bool isWin;

    /// <summary>
    /// Level layout. If InitGameAreaData has not set it, InitGameArea reads it from
    /// LevelData.areaInfo.
    /// </summary>
    private List<AreaInfo> areas;

    private RectTransform rectTransform;

    public VerticalLayoutGroup Layout;

    private bool groupGuideClicked = false;
    private bool disableGuide = false;
    private bool normalhintGuideShowed = false;
    private bool m_BulbHintShowed = false;
    /// <summary>
    /// Scale chosen by GetSelfScaleDelta and returned by GetGameScaleDelta.
    /// </summary>
    private float gameScaleDelta;

    /// <summary>
    /// Time at which only one unfinished area remained. DateTime.MinValue means this has not
    /// happened yet.
    /// </summary>
    private DateTime lastGroupTime = DateTime.MinValue;

    public bool NormalhintGuideShowed
    {
        get
        {
            return normalhintGuideShowed;
        }
    }

    /// <summary>
    /// Set in Init; the win report measures total play time from here.
    /// </summary>
    private DateTime startTime;
    /// <summary>
    /// Reset in Init. On a win it is reported as a count and as average seconds per switch.
    /// </summary>
    public int swichTimes = 0;

    /// <summary>
    /// ContinueGuide sets each ...GuideShowed flag when it starts that guide, so the matching
    /// Show...Guide check returns false for the rest of this game instance.
    /// </summary>
    private bool pickspaceHintGuideShowed = false;
    public bool PickspaceHintGuideShowed
    {
        get
        {
            return pickspaceHintGuideShowed;
        }
    }

    private bool revealwordHintGuideShowed = false;
    public bool RevealwordHintGuideShowed
    {
        get
        {
            return revealwordHintGuideShowed;
        }
    }

    private bool superHintGuideShowed = false;
    public bool SuperHintGuideShowed
    {
        get
        {
            return superHintGuideShowed;
        }
    }

    /// <summary>
    /// The setter also stores the value in preferences, so ShowWighinGroupGuide stays false in
    /// later sessions too.
    /// </summary>
    public bool GroupGuideClicked
    {
        get
        {
            return groupGuideClicked;
        }
        set
        {
            groupGuideClicked = value;
            UPlayerPrefs.SetBool("noviceguidance_withingroup", value);
        }
    }

    /// <summary>
    /// Guide and unlock checks compare this with GetHintUnlocklevel, which gives the configured
    /// level minus one.
    /// </summary>
    public int CurrentLevel
    {
        get
        {
            return AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel;
        }
    }

    /// <summary>
    /// Unlock flags are updated before the areas are built, so the guide checks that run after the
    /// intro see this level's state. Areas are created before components, which receive this
    /// instance.
    /// </summary>
    public void Init()
    {
        ReportData("EventLoadLevel");

        CheckHintUnlockStatusForLevelCondition();

        rectTransform = GetComponent<RectTransform>();
        InitGameArea();
        InitComponent();
        levelNameText.text = "Lv " + (AppFacade.Instance.GetDataManager().LevelData.currentAbsLevel + 1);

        AppFacade.Instance.GetAdManager().OnLevelStart();
        AppFacade.Instance.GetDataManager().PropStatisticsData.ResetInGameData();

        // Timing and switch counters restart here for the win report in CheckWin.
        startTime = DateTime.Now;
        swichTimes = 0;
        AppFacade.Instance.GetDataManager().LevelData.bonusWordFindedCount = 0;

        ReportDataManager.GamePlay_Loading_Level();
    }

    public void InitComponent()
    {
        skillManager.Init(this);
        comboManager.Init(this);
        BonuswordComponent.Init(this);
    }

    /// <summary>
    ///  初始化关卡area
    /// </summary>
    private void InitGameArea()
    {
        if (areas == null)
        {
            areas = AppFacade.Instance.GetDataManager().LevelData.areaInfo;
        }

        // Scales this board and PlayMaster's transform by the same factor before any area is
        // created.
        SetGameScale(gameScaleDelta = GetSelfScaleDelta(areas));
        for (int i = 0; i < areas.Count; ++i)
        {
            GameArea area = Instantiate(gameAreaPrefab, transform);
            area.Init(this, areas[i]);
            gameAreaList.Add(area);
        }
        // Progress is restored only after all areas exist, because it indexes blocks across every
        // area.
        LoadProgress();

        // The intro coroutine ends by removing the control cover and starting the guide.
        StartCoroutine(CellAppearAnimation());
    }

    //计算缩放值
    float GetSelfScaleDelta(List<AreaInfo> areas)
    {
        // Returns the smaller of two linear limits, one falling with the longest answer and one
        // with the number of answers. Example: a longest word of 6 gives 1.775 - 0.825 = 0.95, and
        // 5 answers give 1.7 - 0.5 = 1.2, so the board is scaled by 0.95.
        int maxWordLength = 0;
        foreach (AreaInfo tmpArea in areas) {
            foreach (string word in tmpArea.answers) {
                if (word.Length > maxWordLength) {
                    maxWordLength = word.Length;
                }
            }
        }

        // Sums the number of answers in all areas, not their letters.
        int totalWordLength = 0;
        foreach (AreaInfo tmpArea in areas) {
            totalWordLength += tmpArea.answers.Count;
        }
        
        float a = -0.1375f * maxWordLength + 1.775f;

        float b = -0.1f * totalWordLength + 1.7f;
        
        if (a < b) return a;
        else return b;
    }

    public float GetGameScaleDelta() {
        return gameScaleDelta;
    }

    private void SetGameScale(float delta) {
        transform.localScale = Vector3.one * delta;
        PlayMaster.instance.transform.localScale = Vector3.one * delta;
    }

    /// <summary>
    /// 将上一次游戏的进度覆盖当前的关卡
    /// </summary>
    private void LoadProgress()
    {
        // Restores letters by index: entry i of the saved list belongs to block i of GetAllBlocks,
        // which is the order SaveProgress writes. A save that fails CheckLevelSaveData is
        // discarded and the generated layout stays.
        LevelSaveData levelSaveData = new LevelSaveData();
        string savedLevelData = AppFacade.Instance.GetDataManager().LevelData.LevelSaveData;
        if (savedLevelData != string.Empty)
        {
            levelSaveData = JsonConvert.DeserializeObject<LevelSaveData>(savedLevelData);
            List<Block> allblocks = GetAllBlocks();
            if (CheckLevelSaveData(levelSaveData, allblocks))
            {
                for (int i = 0; i < allblocks.Count; i++)
                {
                    Cell c = allblocks[i].cell;
                    // Finished entries come from cells that could not be controlled when the save
                    // was written.
                    if (levelSaveData.letterStatusList[i].finish)
                    {
                        c.SetFinish();
                    }

                    c.letter = levelSaveData.letterStatusList[i].letter;
                    c.letterText.text = c.letter.ToString();
                }
            }
        }
        else
        {
            BetaLog.Log.Error("the savedString is empty");
        }


        // Runs whether or not a save was applied, so the finish states of words and areas match
        // the letters now on the board.
        List<WordContent> contents = GetAllWordContents();
        foreach (WordContent c in contents)
        {
            c.CheckFinished();
            c.CheckFixedAnswer();
        }

        foreach (GameArea area in gameAreaList)
        {
            area.SetFinishStatusOnLoad();
        }

        AppFacade.Instance.GetDataManager().LevelData.LoadBonusWordFindedSaved();
    }

    /// <summary>
    /// Accepts a save only if it has one entry per block and the same letters, counted with
    /// repeats. Each saved letter removes one matching letter from the current list. With equal
    /// counts, an empty remainder means every letter was matched. Example: current A,B,B and saved
    /// B,A,B pass, while saved A,A,B leaves one B, so the save is cleared.
    /// </summary>
    private bool CheckLevelSaveData(LevelSaveData levelSaveData, List<Block> allBlocks)
    {
        if (levelSaveData.letterStatusList.Count != allBlocks.Count)
        {
            AppFacade.Instance.GetDataManager().LevelData.ClearLevelSaveData();
            return false;
        }
        List<char> allChars = GetAllChars();
        foreach (LetterStatus ls in levelSaveData.letterStatusList)
        {
            allChars.Remove(ls.letter);
        }
        if (allChars.Count > 0)
        {
            AppFacade.Instance.GetDataManager().LevelData.ClearLevelSaveData();
            return false;
        }

        return true;
    }

    /// <summary>
    /// 格子外观动画
    /// </summary>
    /// <returns></returns>
    IEnumerator CellAppearAnimation()
    {
        // Half-second pause before the first cell appears.
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < allCellSorted.Count; i++)
        {
            // The index counts down, so the last sorted cell shows first.
            allCellSorted[allCellSorted.Count - i - 1].ani.SetTrigger("show");

            yield return new WaitForSeconds(PlayMaster.instance.ArtParam.LevelCellAppearIntervalTime);
        }

        yield return new WaitForSeconds(0.2f);
        // Locking starts only after every cell has appeared.
        foreach (Cell cell in preLockCells)
        {
            cell.ani.SetTrigger("lock");
        }

        // Removing the cover ends the intro; the guide starts only after the board is fully shown.
        forbidenCtrlCover.Disable();
        ContinueGuide();
    }

    public void InitGameAreaData(List<AreaInfo> areas)
    {
        // Takes effect only if called before Init, because InitGameArea reads level data only
        // while areas is null.
        this.areas = areas;
    }

/// <summary>
/// 游戏区域通知关卡管理类检查是否通关
/// </summary>
    public void CheckWin()
    {
        // Any running guide is stopped on every check, before progress or win state changes.
        StopGuide();//放前面

        // Records the start of the last unfinished area, once. The win report gives the time since
        // then as a percentage of the whole level time.
        if (GetUnFinishAreaCount() == 1 && lastGroupTime == DateTime.MinValue)
        {
            lastGroupTime = DateTime.Now;
        }

        if (CurrentLevel == GetHintUnlocklevel("swipeOneStepComplete")
            || CurrentLevel == GetHintUnlocklevel("swipeTwoStepComplete")
            || CurrentLevel == GetHintUnlocklevel("lightBulb"))
        {
            SetFixedBlocks(new List<Block>());//引导结束后清除新手玩家才有的Blockfixed，没有继续下面检查
        }

        // Passing -100 makes the check use CurrentLevel. On the light-bulb level, the first check
        // marks that guide as done.
        if (ShowGroupHintGuidance(-100))
        {
            ReportData("teach_group_hint");
            AppFacade.Instance.GetDataManager().UserGuideData.Noviceguidance_GroupHintGuidance = true;
        }

        // Saved on every check, before the win test, so partial progress survives. WinCor clears
        // it again on a win.
        SaveProgress();

        foreach (GameArea area in gameAreaList)
        {
            if (!area.IsFinish())
            {
                return;
            }
        }

        // Winning the second-step level marks its guide as done.
        if (PlayMaster.instance.classicGame.ShowSecondLevelGuide(-100))
        {
            AppFacade.Instance.GetDataManager().UserGuideData.NoviceGuidance_SecondLevel = true;
        }

        // isWin and the enabled cover mark the level as over before the win sequence starts.
        isWin = true;
        forbidenCtrlCover.Enable();
        ReportData("EventPassLevelPop");

        Sound.instance.Play(Sound.Others.Win, 1f);
        // StartCoroutine runs WinCor up to its first wait at once, so the save is cleared before
        // this method returns.
        StartCoroutine(WinCor());

        //-----------------report data
        ReportDataManager.GamePlay_Bonusword_Find(AppFacade.Instance.GetDataManager().LevelData.bonusWordFindedCount);
        TimeSpan usedtime = DateTime.Now - startTime;
        // Share of total time spent after lastGroupTime, rounded. Example: 200 s in all, with the
        // last area begun 50 s before the win, gives 50 / 200 * 100 = 25.
        ReportDataManager.GamePlay_Time_Last_Group(Math.Round((float)(DateTime.Now - lastGroupTime).TotalSeconds / usedtime.TotalSeconds * 100d));
        ReportDataManager.GamePlay_Time_Statistics((int)usedtime.TotalSeconds);
        // Average seconds per switch, or 0 when there were no switches, which keeps the division
        // from using zero.
        ReportDataManager.GamePlay_Time_Switch(swichTimes > 0 ? (float)usedtime.TotalSeconds / swichTimes : 0);
        ReportDataManager.GamePlay_Switch_Num(swichTimes);
        ReportDataManager.GamePlay_Levelwin_Popup();
    }

    /// <summary>
    /// Called from CheckWin to detect the moment when one area is left.
    /// </summary>
    int GetUnFinishAreaCount() {
        int result = 0;
        foreach (GameArea area in gameAreaList)
        {
            if (!area.IsFinish())
            {
                ++result;
            }
        }
        return result;
    }

    /// <summary>
    /// Writes one entry per block, in GetAllBlocks order, as JSON into LevelData; LoadProgress and
    /// CheckLevelSaveData expect this layout. A cell that cannot be controlled is stored as
    /// finished.
    /// </summary>
    void SaveProgress()
    {
        LevelSaveData levelSaveData = new LevelSaveData();
        List<Block> tmpBlock = GetAllBlocks();

        foreach (Block b in tmpBlock)
        {
            LetterStatus ls = new LetterStatus();
            ls.finish = !b.cell.CanCtrl();
            ls.letter = b.cell.letter;
            levelSaveData.letterStatusList.Add(ls);
        }

        AppFacade.Instance.GetDataManager().LevelData.LevelSaveData = JsonConvert.SerializeObject(levelSaveData);
    }

    /// <summary>
    /// 获取所有单词行
    /// </summary>
    /// <returns></returns>
    public List<WordContent> GetAllWordContents()
    {
        List<WordContent> list = new List<WordContent>();
        foreach (GameArea area in gameAreaList)
        {
            list.AddRange(area.wordContentList);
        }
        return list;
    }

    public List<WordContent> GetUnFinishContents()
    {
        List<WordContent> list = new List<WordContent>();
        foreach (GameArea area in gameAreaList)
        {
            list.AddRange(area.GetUnFinishContents());
        }
        return list;
    }

    public List<Block>  GetUnFinishBlocks()
    {
        List<Block> list = new List<Block>();
        foreach (GameArea area in gameAreaList)
        {
            list.AddRange(area.GetUnFinishBlocks());
        }
        return list;
    }

    /// <summary>
    /// Clears saved progress and found bonus words first. After a second it hides area backgrounds,
    /// raises the board into the top UI group and fades in the mask. Each word row then plays its
    /// finish animation 0.5 s apart, with a settlement sound chosen by its position. The effect and
    /// success sound follow, and two seconds later the board returns to the base group, the mask is
    /// cleared, the play and bottom areas fade out and the win dialog opens.
    /// </summary>
    IEnumerator WinCor()
    {
        AppFacade.Instance.GetDataManager().LevelData.ClearLevelSaveData();
        AppFacade.Instance.GetDataManager().LevelData.ClearBonusWordFinded();
        yield return new WaitForSeconds(1f);

        HideAreaBG();
        PlayMaster.instance.JoinHighestUIGroup(transform);
        winFadeMask.DOFade(0.7f, 0.3f);
        yield return new WaitForSeconds(0.4f);
        List<WordContent> wordContentList = GetAllWordContents();
        int contentIndex = 0;
        foreach (WordContent content in wordContentList)
        {
            content.correctAni.SetTrigger("finish");
            Sound.instance.PlaySettlement(contentIndex);
            yield return new WaitForSeconds(0.5f);
            contentIndex++;
        }

        winEffect.SetActive(true);
        Sound.instance.Play(Sound.Others.CompleteSuccess, 1f);
        yield return new WaitForSeconds(2f);
        PlayMaster.instance.JoinBaseUIGroup(transform);
        winFadeMask.SetColorAlpha(0);
        PlayTableCanvasGroup.DOFade(0f, 0.3f);
        BottonAreaCanvasGroup.DOFade(0f, 0.3f);
        winDialog.Show();
    }

    void HideAreaBG()
    {
        foreach (GameArea area in gameAreaList)
        {
            area.HideBG();
        }
    }

    /// <summary>
    /// Blocks of unfinished word rows, in area order and then row order.
    /// </summary>
    public List<Block> GetAllUnFinishContentsBlocks()
    {
        List<Block> bs = new List<Block>();
        foreach (WordContent content in GetUnFinishContents())
        {
            bs.AddRange(content.blockList);
        }

        return bs;
    }

    /// <summary>
    /// Area order, then each area's block order; the indices of saved letters depend on this order.
    /// </summary>
    public List<Block> GetAllBlocks()
    {
        List<Block> bs = new List<Block>();
        foreach (GameArea area in gameAreaList)
        {
            bs.AddRange(area.blockList);
        }

        return bs;
    }

    /// <summary>
    /// Letters in the same order as GetAllBlocks, which lets CheckLevelSaveData compare them with a
    /// save.
    /// </summary>
    public List<char> GetAllChars()
    {
        List<char> cs = new List<char>();

        foreach (GameArea area in gameAreaList)
        {
            foreach (Block block in area.blockList)
            {
                cs.Add(block.cell.letter);
            }
        }

        return cs;
    }

    public GameArea GetFirstArea()
    {
        if (gameAreaList.Count > 0)
        {
            return gameAreaList[0];
        }
        return null;
    }

    /// <summary>
    /// True as soon as any word row is finished. ContinueGuide uses this on the swipe levels to
    /// choose a step.
    /// </summary>
    public bool CheckFinishedAAnswer()
    {
        bool result = false;
        List<WordContent> wordsContentList = GetAllWordContents();
        foreach (WordContent wordContent in wordsContentList)
        {
            if (wordContent.isFinish)
            {
                result = true;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Guide mode applies when any listed condition holds for the current level, and setting
    /// disableGuide turns all of them off. ShowShopGuide always returns false.
    /// </summary>
    public bool BeInUserGuideMode()
    {
        if (disableGuide)
        {
            return false;
        }

        bool needGuide = false;
        int CurrenteLev = CurrentLevel;
        // ContinueGuide sets this preference once an answer on the first swipe level is already
        // finished.
        if ((CurrenteLev == GetHintUnlocklevel("swipeOneStepComplete") && !UPlayerPrefs.GetBool("noviceguidance_firstlevel", false)) //第一关第1步交换字母提示
            || ShowSecondLevelGuide(-100) //第一关第2步 后续步骤提示
            || ShowFixedLetterHintGuide(-100)//固定字母提示
            || ShowWighinGroupGuide(CurrenteLev)//组内引导
            || ShowShopGuide(CurrenteLev)//商店内购引导
            || ShowNormalHintGuide(CurrenteLev)//道具一提示
            || ShowPickSpaceGuide(CurrenteLev)//道具二提示
            || ShowRevealWordGuide(CurrenteLev)  //道具三提示
            || ShowLightingGuide(CurrenteLev)  //道具四提示
            || ShowGroupHintGuidance(-100)//大灯泡提示
            )
        {
            needGuide = true;
        }
        return needGuide;
    }

    private bool HasMoreThanOneGroup()
    {
        if (gameAreaList.Count > 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// An argument of -100 (INVALIDATE_NUMBER) means use CurrentLevel, and every Show...Guide check
    /// that takes a level follows this rule. This guide also needs more than one area, the
    /// moreGroups level and no click recorded in this instance or in preferences.
    /// </summary>
    private bool ShowWighinGroupGuide(int levelArg = -100)
    {
        if (levelArg == -100)
        {
            levelArg = CurrentLevel;
        }
        bool needGuide = false;
        if (HasMoreThanOneGroup() && levelArg == GetHintUnlocklevel("moreGroups") && !groupGuideClicked && !UPlayerPrefs.GetBool("noviceguidance_withingroup", false))
        {
            needGuide = true;
        }
        return needGuide;
    }

    public bool ShowShopGuide(int levelArg = -100)
    {
        return false;
    }

    public bool ShowSecondLevelGuide(int levelArg = -100)
    {
        if (levelArg == -100)
        {
            levelArg = CurrentLevel;
        }
        bool needGuide = false;
        // Ends once NoviceGuidance_SecondLevel is set, which CheckWin does when this level is won.
        if (levelArg == GetHintUnlocklevel("swipeTwoStepComplete") && !AppFacade.Instance.GetDataManager().UserGuideData.NoviceGuidance_SecondLevel)
        {
            needGuide = true;
        }
        return needGuide;
    }

    public bool ShowNormalHintGuide(int levelArg = -100)
    {
        if (levelArg == -100)
        {
            levelArg = CurrentLevel;
        }
        bool needGuide = false;
        // Stops once ContinueGuide has shown it in this instance, or once the hint is unlocked.
        // The pick-space, reveal-word and lightning checks below work the same way.
        if (!normalhintGuideShowed && levelArg == GetHintUnlocklevel("hint1") && !AppFacade.Instance.GetDataManager().PlayerData.NormalHintUnlocked)
        {
            needGuide = true;
        }
        return needGuide;
    }

    public bool ShowFixedLetterHintGuide(int levelArg = -100)
    {
        if (levelArg == -100)
        {
            levelArg = CurrentLevel;
        }
        bool needGuide = false;
        if (levelArg == GetHintUnlocklevel("fixedLetter") && !AppFacade.Instance.GetDataManager().UserGuideData.Noviceguidance_FiexedLetter)
        {
            needGuide = true;
        }
        return needGuide;
    }

    public bool ShowGroupHintGuidance(int levelArg = -100)
    {
        if (levelArg == -100)
        {
            levelArg = CurrentLevel;
        }
        bool needGuide = false;
        // Ends once CheckWin sets Noviceguidance_GroupHintGuidance.
        if (levelArg == GetHintUnlocklevel("lightBulb") && !AppFacade.Instance.GetDataManager().UserGuideData.Noviceguidance_GroupHintGuidance)
        {
            needGuide = true;
        }
        return needGuide;
    }

    public bool ShowPickSpaceGuide(int levelArg = -100)
    {
        if (levelArg == -100)
        {
            levelArg = CurrentLevel;
        }
        bool needGuide = false;
        if (!pickspaceHintGuideShowed && levelArg == GetHintUnlocklevel("hint2") && !AppFacade.Instance.GetDataManager().PlayerData.PickspaceHintUnlocked)
        {
            needGuide = true;
        }
        return needGuide;
    }
    public bool ShowRevealWordGuide(int levelArg = -100)
    {
        if (levelArg == -100)
        {
            levelArg = CurrentLevel;
        }
        bool needGuide = false;
        if (!revealwordHintGuideShowed && levelArg == GetHintUnlocklevel("hint3") && !AppFacade.Instance.GetDataManager().PlayerData.RevealWordHintUnlocked)
        {
            needGuide = true;
        }
        return needGuide;
    }

    public bool ShowLightingGuide(int levelArg = -100)
    {
        if (levelArg == -100)
        {
            levelArg = CurrentLevel;
        }
        bool needGuide = false;
        if (!superHintGuideShowed && levelArg == GetHintUnlocklevel("hint4") && !AppFacade.Instance.GetDataManager().PlayerData.SuperHintUnlocked)
        {
            needGuide = true;
        }
        return needGuide;
    }
    /// <summary>
    /// True until the noviceguidance_fillbonus preference is set, unless disableGuide is set. It
    /// does not depend on the level.
    /// </summary>
    public bool ShowBonusFillGuide()
    {
        if (disableGuide)
        {
            return false;
        }

        bool needGuide = false;
        if (!UPlayerPrefs.GetBool("noviceguidance_fillbonus", false))
        {
            needGuide = true;
        }
        return needGuide;
    }
    /// <summary>
    /// Same rule as ShowBonusFillGuide, but for the noviceguidance_getbonusword preference.
    /// </summary>
    public bool ShowGetBonusWordGuidance()
    {
        if (disableGuide)
        {
            return false;
        }

        bool needGuide = false;
        if (!UPlayerPrefs.GetBool("noviceguidance_getbonusword", false))
        {
            needGuide = true;
        }
        return needGuide;
    }
    /// <summary>
    /// Starts the guide that matches CurrentLevel. Branches are tried in order, so if two keys
    /// share a level only the first applies. Hint guides set their flag in this instance so they do
    /// not start again.
    /// </summary>
    public void ContinueGuide()
    {
        if (PlayMaster.instance.classicGame.BeInUserGuideMode())
        {
            int CurrentLev = CurrentLevel;
            if (CurrentLev == GetHintUnlocklevel("swipeOneStepComplete"))
            {
                // A finished answer means the first step is already done, so it is stored in
                // preferences instead of starting the guide.
                if (!CheckFinishedAAnswer())
                {
                    PlayMaster.instance.userGuide.InitUserGuide(UserGuid.GuideType.SwitchTwoLettersGuidance);
                }
                else
                {
                    UPlayerPrefs.SetBool("noviceguidance_firstlevel", true);
                }
            }
            else if (CurrentLev == GetHintUnlocklevel("swipeTwoStepComplete"))
            {
                // The step-two guide replaces the swap guide once any answer is finished.
                if (!CheckFinishedAAnswer())
                {
                    PlayMaster.instance.userGuide.InitUserGuide(UserGuid.GuideType.SwitchTwoLettersGuidance);
                }
                else
                {
                    PlayMaster.instance.userGuide.InitUserGuide(UserGuid.GuideType.FirstLevelStepTwoGuide);
                }
            }
            else if (CurrentLev == GetHintUnlocklevel("fixedLetter"))
            {
                PlayMaster.instance.userGuide.InitUserGuide(UserGuid.GuideType.FixedLetterGuidance);
            }
            else if (CurrentLev == GetHintUnlocklevel("hint1"))
            {
                PlayMaster.instance.userGuide.InitUserGuide(UserGuid.GuideType.UseHintGuidance);
                normalhintGuideShowed = true;
            }
            else if (CurrentLev == GetHintUnlocklevel("hint2"))
            {
                PlayMaster.instance.userGuide.InitUserGuide(UserGuid.GuideType.PickSpaceGuidance);
                pickspaceHintGuideShowed = true;
            }
            else if (CurrentLev == GetHintUnlocklevel("hint3"))
            {
                PlayMaster.instance.userGuide.InitUserGuide(UserGuid.GuideType.RevealsWordsGuidance);
                revealwordHintGuideShowed = true;
            }
            else if (CurrentLev == GetHintUnlocklevel("hint4"))
            {
                PlayMaster.instance.userGuide.InitUserGuide(UserGuid.GuideType.LightningGuidance);
                superHintGuideShowed = true;
            }
            else if (CurrentLev == GetHintUnlocklevel("lightBulb"))
            {
                PlayMaster.instance.userGuide.InitUserGuide(UserGuid.GuideType.GroupHintGuidance);
                m_BulbHintShowed = true;
            }
            else if (CurrentLev == GetHintUnlocklevel("moreGroups"))
            {
                PlayMaster.instance.userGuide.InitUserGuide(UserGuid.GuideType.SwitchOnlyLettersGuidance);
            }
        }
    }

    /// <summary>
    /// Sends the None guide type only while a guide condition holds.
    /// </summary>
    public void StopGuide()
    {
        if (PlayMaster.instance.classicGame.BeInUserGuideMode())
        {
            PlayMaster.instance.userGuide.InitUserGuide(UserGuid.GuideType.None);
        }
    }

    public void PauseGuide()
    {
        if (PlayMaster.instance.classicGame.BeInUserGuideMode())
        {
            PlayMaster.instance.userGuide.PauseUserGuide();
        }
    }

    /// <summary>
    /// Turning the layout group off stops it from rearranging the children.
    /// </summary>
    public void BreakLayout()
    {
        Layout.enabled = false;
    }

    /// <summary>
    /// Marker for an unset level or coordinate. GetHintUnlocklevel turns it into -101.
    /// </summary>
    private const int INVALIDATE_NUMBER = -100;
    /// <summary>
    /// Treats row as a global index over the word rows of all areas, in area order. Example: with
    /// areas of 3 and 4 rows, row 5 skips the first area (5 - 3 = 2) and uses row 2 of the second.
    /// A negative input, a column past that row's blocks or a row past the last area gives null for
    /// both results.
    /// </summary>
    public Block GetBlockByCoord(int row, int col, out WordContent wordContentArg)
    {
        wordContentArg = null;
        if (row < 0)
        {
            return null;
        }
        if (col < 0)
        {
            return null;
        }
        int toalRow = row;
        Block blockResult = null;
        foreach (GameArea area in gameAreaList)
        {
            if (area.wordContentList.Count > toalRow)
            {
                WordContent wordcontentTmp = area.wordContentList[toalRow];
                if (wordcontentTmp.blockList.Count > col)
                {
                    blockResult = wordcontentTmp.blockList[col];
                    wordContentArg = wordcontentTmp;
                }
                break;
            }
            toalRow -= area.wordContentList.Count;
        }
        return blockResult;
    }

    /// <summary>
    /// Parses text such as "2,3" as a one-based row and column and returns them zero-based, here 1
    /// and 2. Text that does not split into exactly two parts leaves both values at -100.
    /// </summary>
    public void GetRowColNumber(string aPosition, out int rowArg, out int colArg)
    {
        rowArg = INVALIDATE_NUMBER;
        colArg = INVALIDATE_NUMBER;
        string[] positions = aPosition.Split(new char[] { ',' });
        if (positions.Length != 2)
        {
            return;
        }

        bool succeed = false;
        succeed = Int32.TryParse(positions[0], out rowArg);
        if (!succeed)
        {
            return;
        }
        succeed = Int32.TryParse(positions[1], out colArg);
        if (!succeed)
        {
            return;
        }

        rowArg = rowArg - 1;
        colArg = colArg - 1;
    }

    /// <summary>
    /// Only the first configured position for the key is used. A missing config or key leaves both
    /// values at -100.
    /// </summary>
    public void GetHintPosition(string hintKey, out int rowArg, out int colArg)
    {
        rowArg = INVALIDATE_NUMBER;
        colArg = INVALIDATE_NUMBER;
        List<string> lstPositions = null;
        HintUserGuideOnlineData onlinedata = AppFacade.Instance.GetDataManager().HintUserGuideData.hintUserGuideOnlineData;
        if (onlinedata != null && onlinedata.hintPositions.ContainsKey(hintKey))
        {
            lstPositions = onlinedata.hintPositions[hintKey];
        }
        if (lstPositions != null && lstPositions.Count > 0)
        {
            PlayMaster.instance.classicGame.GetRowColNumber(lstPositions[0], out rowArg, out colArg);
        }
    }

    /// <summary>
    /// Looks up the configured unlock level for a key and subtracts one, so a configured 3 equals
    /// CurrentLevel 2. A missing config or key gives -101.
    /// </summary>
    public int GetHintUnlocklevel(string hintKey)
    {
        int resultLevel = INVALIDATE_NUMBER;
        HintUserGuideOnlineData onlinedata = AppFacade.Instance.GetDataManager().HintUserGuideData.hintUserGuideOnlineData;
        if (onlinedata != null && onlinedata.hintUnlockLevels.ContainsKey(hintKey))
        {
            resultLevel = onlinedata.hintUnlockLevels[hintKey];
        }
        resultLevel--;
        return resultLevel;
    }

    /// <summary>
    /// Works all or nothing: every configured position must resolve to a block whose cell can be
    /// controlled. The loop stops at the first position that does not, and then the list is emptied
    /// and false is returned. An empty or missing position list also returns false.
    /// </summary>
    public bool GetHint4PositionBlocks(out List<Block> configBlocks, string dicKey = "hint4")
    {
        configBlocks = new List<Block>();
        bool result = false;
        List<string> lstPositions = new List<string>();
        HintUserGuideOnlineData onlinedata = AppFacade.Instance.GetDataManager().HintUserGuideData.hintUserGuideOnlineData;
        if (onlinedata != null && onlinedata.hintPositions.ContainsKey(dicKey))
        {
            lstPositions = onlinedata.hintPositions[dicKey];
        }
        foreach (string position in lstPositions)
        {
            int rowArg = 0;
            int colArg = 0;
            GetRowColNumber(position, out rowArg, out colArg);
            WordContent conTentArg = null;
            Block block = GetBlockByCoord(rowArg, colArg, out conTentArg);
            if (block != null && block.cell.CanCtrl())
            {
                configBlocks.Add(block);
            }
            else
            {
                break;
            }
        }

        if (lstPositions.Count > 0 && lstPositions.Count == configBlocks.Count)
        {
            result = true;
        }
        else
        {
            result = false;
            configBlocks.Clear();
        }
        return result;
    }

    /// <summary>
    /// Hands the same list to every area. CheckWin passes an empty list to clear the fixed blocks
    /// on the guide levels.
    /// </summary>
    public void SetFixedBlocks(List<Block> blocklist)
    {
        foreach (GameArea area in gameAreaList)
        {
            area.SetFixedBlockList(blocklist);
        }
    }

    /// <summary>
    /// Unlocked either by reaching the level or by purchase. Hint2Unlocked, Hint3Unlocked and
    /// Hint4Unlocked follow the same rule.
    /// </summary>
    public bool Hint1UnLocked()
    {
        return (AppFacade.Instance.GetDataManager().PlayerData.NormalHintUnlocked || AppFacade.Instance.GetDataManager().UserGuideData.PurchaseUnlockH1);
    }

    public bool Hint2Unlocked()
    {
        return (AppFacade.Instance.GetDataManager().PlayerData.PickspaceHintUnlocked || AppFacade.Instance.GetDataManager().UserGuideData.PurchaseUnlockH2);
    }

    public bool Hint3Unlocked()
    {
        return (AppFacade.Instance.GetDataManager().PlayerData.RevealWordHintUnlocked || AppFacade.Instance.GetDataManager().UserGuideData.PurchaseUnlockH3);
    }

    public bool Hint4Unlocked()
    {
        return (AppFacade.Instance.GetDataManager().PlayerData.SuperHintUnlocked || AppFacade.Instance.GetDataManager().UserGuideData.PurchaseUnlockH4);
    }

    /// <summary>
    /// A flag that is already true is left alone, and a false one becomes CurrentLevel &gt; unlock
    /// level. Example: hint1 configured as 5 gives 4, so at CurrentLevel 4 the hint stays locked
    /// and ShowNormalHintGuide can fire, while at 5 it unlocks.
    /// </summary>
    private void CheckHintUnlockStatusForLevelCondition()
    {
        if (!AppFacade.Instance.GetDataManager().PlayerData.NormalHintUnlocked)
        {
            AppFacade.Instance.GetDataManager().PlayerData.NormalHintUnlocked = (CurrentLevel > GetHintUnlocklevel("hint1"));
        }
        if (!AppFacade.Instance.GetDataManager().PlayerData.PickspaceHintUnlocked)
        {
            AppFacade.Instance.GetDataManager().PlayerData.PickspaceHintUnlocked = (CurrentLevel > GetHintUnlocklevel("hint2"));
        }

        if (!AppFacade.Instance.GetDataManager().PlayerData.RevealWordHintUnlocked)
        {
            AppFacade.Instance.GetDataManager().PlayerData.RevealWordHintUnlocked = (CurrentLevel > GetHintUnlocklevel("hint3"));
        }
        if (!AppFacade.Instance.GetDataManager().PlayerData.SuperHintUnlocked)
        {
            AppFacade.Instance.GetDataManager().PlayerData.SuperHintUnlocked = (CurrentLevel > GetHintUnlocklevel("hint4"));
        }
    }

    public void ReportData(string eventType = "")
    {
        PlayMaster.instance.userGuide.ReportData(eventType);
    }

    /// <summary>
    /// True on the two swipe levels and the light-bulb level, the same levels on which CheckWin
    /// clears fixed blocks.
    /// </summary>
    public bool HasPauseGuideState()
    {
        int currentLev = CurrentLevel;
        if (currentLev == PlayMaster.instance.classicGame.GetHintUnlocklevel("swipeOneStepComplete")
            || currentLev == PlayMaster.instance.classicGame.GetHintUnlocklevel("swipeTwoStepComplete")
            || currentLev == PlayMaster.instance.classicGame.GetHintUnlocklevel("lightBulb"))
        {
            return true;
        }

        return false;
    }
}
