/*
 * Holds the player's place in the chapter-and-level campaign and the data of the level being
 * played. Initilize reads the progress counters from UPlayerPrefs, and every property set writes
 * them back, so the saved progress always matches the fields. A chapter is loaded as JSON, online
 * first with a local fallback, and LoadLevel then picks a level from it; ParseLevelData and
 * LoadExtraWords read that level and chapter, so they must run after loading. LevelCountData holds
 * the number of levels in each chapter and is used to convert absolute level numbers to and from
 * chapter-and-level pairs. Found bonus words and a free-form level save string are stored
 * alongside.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;


/// <summary>
/// 关卡数据
/// </summary>
public class LevelData : IData
{
    // 关卡世界：当前关卡
    private int _currentChapter;
    private int _currentLevel;
    // 关卡世界：解锁关卡
    private int _unlockChapter;
    private int _unlockLevel;
    private int _unlockAbsLevel; //绝对关卡最高进度 第一关就是0

    /// <summary>
    /// 所有的额外奖励词按长度分组，因为返回词的时候，长度不清楚，必须把所有词都遍历一遍。有这样的优化有利
    /// </summary>
    private Dictionary<byte, List<string>> m_ExtraWordList;
    public List<string[]> allExtrawordList = new List<string[]>(); // 每个章节的额外奖励词表



    public LevelData()
    {
    }

/// <summary>
/// 初始化数据,读取进度
/// </summary>
    public void Initilize()
    {
        // With nothing saved, a new player starts at chapter 1, level 0: chapters count from 1,
        // while levels within a chapter count from 0.
        _currentChapter = UPlayerPrefs.GetInt("CurrentChapter", 1);
        _currentLevel = UPlayerPrefs.GetInt("CurrentLevel", 0);
        _unlockLevel = UPlayerPrefs.GetInt("UnlockLevel", 0);
        _unlockChapter = UPlayerPrefs.GetInt("UnlockChapter", 1);
        _unlockAbsLevel = UPlayerPrefs.GetInt("UnlockAbsLevel", 0);

        // 读取存档数据
        m_LevelSaveData = UPlayerPrefs.GetString("LevelSaveData", string.Empty);
    }

    /// <summary>
    /// 当前章节数据
    /// </summary>
    public ChapterInfo chapterData { get; set; }

    /// <summary>
    /// 当前关卡数据
    /// </summary>
    public LevelInfo levelInfo { get; set; }

    /// <summary>
    /// 初始化游戏数据
    /// </summary>
    public void Init()
    {
        ParseLevelData();
    }

    /// <summary>
    /// Tries the online copy of the per-chapter level counts and falls back to the local copy when
    /// the result is null. LevelCountData stays null until one of the callbacks sets it, and
    /// CalculateAccordUnlockAbsLevel, currentAbsLevel and FinishAllLevels all read it.
    /// </summary>
    public void LoadLevelCountData()
    {
        string assetName = "LevelCountData";
        string url = String.Format("{0}/{1}", "level", assetName);
        AppFacade.Instance.GetResourceManager().LoadOnlineAssetAsync(url, assetName, delegate(LevelCountData result)
        {
            if (result != null) this.LevelCountData = result;
            else LoadLevelLocalCountData();
        });
    }

    public void LoadLevelLocalCountData()
    {
        string assetName = "LevelCountData";
        string url = String.Format("{0}/{1}", "level", assetName);
        // If the local asset is missing too, only an error is logged and LevelCountData keeps its
        // previous value.
        AppFacade.Instance.GetResourceManager().LoadLocalAssetAsync(url, assetName, delegate(LevelCountData result)
        {
            if (result != null) this.LevelCountData = result;
            else BetaLog.Log.Error("本地没有默认词库个数配置");
        });
    }
    public LevelCountData LevelCountData { get; private set; }

    public void LoadChapter(Action<bool> callBack)
    {
        // The asset name comes from currentChapter, so that must be set before the call. The
        // callback gets true when either the online or the local asset was parsed into
        // chapterData, and false only when both were missing.
        string assetName = "chapter_" + currentChapter;
        string url = String.Format("{0}/{1}", "level", assetName);
        AppFacade.Instance.GetResourceManager().LoadOnlineAssetAsync(url, assetName, delegate(TextAsset asset)
        {
            if (asset != null)
            {
                chapterData = JsonConvert.DeserializeObject<ChapterInfo>(asset.text);
                if (callBack != null)callBack(true);
            }
            else LoadLocalChapter(callBack);


        });
    }

    private void LoadLocalChapter(Action<bool> callBack)
    {
        string assetName = "chapter_" + currentChapter;
        string url = String.Format("{0}/{1}", "level", assetName);
        AppFacade.Instance.GetResourceManager().LoadLocalAssetAsync(url, assetName, delegate(TextAsset asset)
        {
            if (asset != null)
            {
                chapterData = JsonConvert.DeserializeObject<ChapterInfo>(asset.text);
                if (callBack != null) callBack(true);
            }
            else
            {
                BetaLog.Log.Error("本地没有默认词库");
                if (callBack != null) callBack(false);
            }
        });
    }

    /// <summary>
    /// 加载关卡信息
    /// </summary>
    /// <param name="levelIndex"></param>
    public void LoadLevel(int levelIndex)
    {
        // An index past the chapter's last level wraps to the first level; in a chapter with 8
        // levels, index 8 loads level 0. The index actually used is then saved through
        // currentLevel.
        if (levelIndex >= chapterData.levels.Count)
        {
            levelIndex = 0;
        }

        levelInfo = chapterData.levels[levelIndex];
        currentLevel = levelIndex;
    }

    /// <summary>
    /// 将关卡数据解析好
    /// </summary>
    public void ParseLevelData()
    {
        // Needs levelInfo, so LoadLevel must have run first.
        areaInfo = levelInfo.areaList;
    }

    public string[] answerList { get; set; }

    /// <summary>
    /// 记录当前所在章节
    /// </summary>
    public int currentChapter
    {
        get { return _currentChapter; }
        // Each assignment is saved to UPlayerPrefs at once; the other progress properties below
        // use the same write-through pattern.
        set
        {
            _currentChapter = value;
            UPlayerPrefs.SetInt("CurrentChapter", value);
        }
    }

    /// <summary>
    /// 记录当前所在第几关
    /// </summary>
    public int currentLevel
    {
        get { return _currentLevel; }
        set
        {
            _currentLevel = value;
            UPlayerPrefs.SetInt("CurrentLevel", value);
        }
    }

    /// <summary>
    /// 记录当前最大解锁章节
    /// </summary>
    public int unlockChapter
    {
        get { return _unlockChapter; }
        set
        {
            _unlockChapter = value;
            UPlayerPrefs.SetInt("UnlockChapter", value);
        }
    }

    /// <summary>
    /// 记录当前最大解锁章节所在第几关
    /// </summary>
    public int unlockLevel
    {
        get { return _unlockLevel; }
        set
        {
            _unlockLevel = value;
            UPlayerPrefs.SetInt("UnlockLevel", value);
        }
    }

    /// <summary>
    /// 记录绝对关卡最高进度
    /// </summary>
    public int unlockAbsLevel
    {
        get { return _unlockAbsLevel; }
        set
        {
            _unlockAbsLevel = value;
            UPlayerPrefs.SetInt("UnlockAbsLevel", value);
        }
    }

    /// <summary>
    /// 计算关卡数据，按解锁的绝对关卡
    /// </summary>
    public void CalculateAccordUnlockAbsLevel(int unlockabslevel)
    {
        // The argument counts levels from 1. It is turned into a 0-based absolute index, stored,
        // and then reduced one chapter at a time. With level counts [10, 12] and argument 15: 14
        // is at least 10, leaving 4; 4 is below 12, so the loop stops at i = 1, which gives
        // chapter 2, level 4.
        unlockAbsLevel = unlockabslevel = unlockabslevel - 1; //绝对关卡最高进度
        int i = 0;
        for (i = 0; i < LevelCountData.levelCount.Count; i++)
        {
            if (unlockabslevel >= LevelCountData.levelCount[i])
            {
                unlockabslevel = unlockabslevel - LevelCountData.levelCount[i];
            }
            else
            {
                break;
            }
        }
        // If the index is beyond every chapter, the loop ends with i equal to the chapter count.
        // The chapter then becomes one past the last, which FinishAllLevels reports as finished.
        int chapter = i + 1;
        currentChapter = chapter;
        unlockChapter = chapter;

        int level = unlockabslevel;
        currentLevel = level;
        unlockLevel = level;

        // The current and unlocked positions are now the same spot, and that chapter and level are
        // loaded.
        ReLoadANewLevel(null);
    }
    /// <summary>
    /// 计算当前绝对关卡
    /// </summary>
    public int currentAbsLevel
    {
        get
        {
            // Does the reverse of the chapter walk in CalculateAccordUnlockAbsLevel: with counts
            // [10, 12], chapter 2 level 4 gives 10 + 4 = 14. LevelCountData must have an entry for
            // every chapter before the current one.
            int curChapter = currentChapter;
            int curLevel = currentLevel;
            int totalCount = 0;
            for (int i = 0 ; i < curChapter - 1 ; i++)
            {
                totalCount = totalCount + LevelCountData.levelCount[i];
            }
            totalCount = totalCount + curLevel;
            return totalCount;
        }
    }

    /// <summary>
    /// 当前区域数据
    /// </summary>
    public List<AreaInfo> areaInfo { get; private set; }

    /// <summary>
    ///  增加 额外奖励词 到 已完成的额外奖励词表
    /// </summary>
    /// <param name="word"></param>
    public void AddBonusWordFinded(string word)
    {
        // The whole list is serialized and saved again on each add, and nothing stops the same
        // word from being added twice.
        bonusWordFinded.Add(word);
        UPlayerPrefs.SetString("BonusWordSaveData", JsonConvert.SerializeObject(bonusWordFinded));
    }

    public void ClearBonusWordFinded()
    {
        bonusWordFinded.Clear();
        UPlayerPrefs.DeleteKey("BonusWordSaveData");
    }
    /// <summary>
    /// 已完成 额外奖励词表，所有找到的 额外奖励词 都积累在此表中
    /// </summary>
    public List<string> bonusWordFinded = new List<string>();

    public void LoadBonusWordFindedSaved()
    {
        // With nothing saved, the deserialized value is null; it is replaced by an empty list so
        // that callers can add to it directly.
        bonusWordFinded = JsonConvert.DeserializeObject<List<string>>(
            UPlayerPrefs.GetString("BonusWordSaveData", string.Empty));

        if (bonusWordFinded == null)
        {
            bonusWordFinded = new List<string>();
        }
    }

    /// <summary>
    /// 额外奖励词 统计计数
    /// </summary>
    public int bonusWordFindedCount { get; set; }

    /// <summary>
    /// 额外奖励词的词表，添加此属性是为了游戏安全性
    /// </summary>
    public Dictionary<byte, List<string>> ExtraWordList
    {
        get
        {
            // The dictionary is created on first use, so assigning null makes the next read start
            // from an empty dictionary.
            if (m_ExtraWordList == null)
            {
                m_ExtraWordList = new Dictionary<byte, List<string>>();
            }
            return m_ExtraWordList;
        }
        set { m_ExtraWordList = value; }
    }

    /// <summary>
    /// 返回一个可写列表
    /// </summary>
    /// <returns></returns>
    public List<string> GetListOfAnswers()
    {
        List<string> answers = new List<string>();
        // The answers are copied into a new list, so callers can change the result without
        // touching answerList.
        foreach (var i in answerList)
        {
            answers.Add(i);
        }
        return answers;
    }


    public string GetAnAnswer(int length)
    {
        // Returns the first answer of the given length, in answerList order, or an empty string
        // when none matches.
        foreach (var t in answerList)
        {
            if (t.Length == length)
            {
                return t;
            }
        }

        return String.Empty;
    }

    /// <summary>
    /// 游戏是否已经完成所有关卡的流程
    /// </summary>
    /// <returns></returns>
    public bool FinishAllLevels()
    {
        // Chapters count from 1, so with 5 entries in levelCount the game counts as finished once
        // currentChapter reaches 6.
        if (currentChapter > LevelCountData.levelCount.Count)
        {
            return true;
        }
        return false;
    }

    public void NextLevel(Action callback)
    {
        // On a chapter's last level, play moves to level 0 of the next chapter. Only the first
        // arrival at a new chapter raises unlockChapter, resets unlockLevel to 0, adds one to the
        // absolute progress and dispatches the "bg_load" binding.
        if (currentLevel >= chapterData.levels.Count - 1)
        {
            currentChapter = currentChapter + 1;
            if (currentChapter > unlockChapter)
            {
                unlockChapter = currentChapter;
                unlockLevel = 0;
                unlockAbsLevel = unlockAbsLevel + 1;
                CommandBinder.DispatchBinding("bg_load");
            }
            // The new chapter's file is loaded before its first level is picked, and that
            // chapter's bonus words then replace the old ones.
            LoadChapter((bool isLoad) =>
            {
                LoadLevel(currentLevel = 0);
                LoadExtraWords();

                if (callback != null)
                {
                    callback();
                }
            });
                
        }
        else
        {
            currentLevel = currentLevel+1;
            // Unlock progress moves only when the player is at the unlock frontier; replaying
            // earlier levels leaves the unlock counters as they are.
            if (currentChapter == unlockChapter && currentLevel > unlockLevel)
            {
                unlockLevel = currentLevel;
                unlockAbsLevel = unlockAbsLevel + 1;
            }
            // Bonus words are not reloaded here, because the chapter stays the same.
            LoadChapter((bool isLoad) =>
            {
                LoadLevel(currentLevel);

                if (callback != null)
                {
                    callback();
                }
            });
        }
        // These calls run right after LoadChapter is started, without waiting for its callback.
        AppFacade.Instance.GetDataManager().BusinessBehaviorData.TaggingPlayer();
        // 统计关卡通过次数
        AppFacade.Instance.GetDataManager().localInfo.PlayerPassLevel();
    }

    public void ReLoadANewLevel(Action callback)
    {
        LoadChapter((bool isLoad) =>
        {
            BetaLog.Log.Error("ggod chapter level count "+chapterData.levels.Count);
            LoadLevel(currentLevel);

            if (callback != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// The loaded chapter's bonus words (grouped by length: group 0 holds the 3-letter words)
    /// replace those of any earlier chapter.
    /// </summary>
    public void LoadExtraWords()
    {
        // Setting null makes ExtraWordList start empty on its next read. Without this,
        // AddExtraWordToList, which skips keys that already exist, would keep the lists of an
        // earlier chapter.
        ExtraWordList = null;
        for (int i = 0; i < chapterData.extraWords.Count; i++)
        {
            AddExtraWordToList((byte)i, new List<string>(chapterData.extraWords[i]));
        }
    }

    public void AddExtraWordToList(byte key, List<string> word)
    {
        // A key that is already present keeps its list, and the new list is dropped.
        if (!ExtraWordList.ContainsKey(key))
        {
            ExtraWordList.Add(key, word);
        }
    }

    /// <summary>
    /// 词是否是额外奖励词
    /// </summary>
    /// <param name="word"></param>
    public bool ExtraWordIsContains(string word)
    {
        // Words shorter than 3 letters have no group. The lookup key is the length minus 3, so a
        // 5-letter word is searched in group 2. Only the input is lowercased, so a stored word
        // matches only if it is lowercase.
        if (word.Length < 3)
            return false;
        if (ExtraWordList.ContainsKey((byte) (word.Length-3)))
        {
            List<string> list = ExtraWordList[(byte) (word.Length-3)];
            return list.Contains(word.ToLower());
        }
        return false;
    }

    private string m_LevelSaveData;

    /// <summary>
    /// 关卡存档数据
    /// </summary>
    public string LevelSaveData
    {
        get
        {
            return m_LevelSaveData;
        }
        set
        {
            m_LevelSaveData = value;
            UPlayerPrefs.SetString("LevelSaveData", value);
        }
    }

    public void ClearLevelSaveData()
    {
        // Removes the saved entry and sets the cached value to empty, which is what Initilize
        // would load when nothing is saved.
        UPlayerPrefs.DeleteKey("LevelSaveData");
        m_LevelSaveData = string.Empty;
    }
}
