/*
 * Loads the word library at start-up (the downloaded "online" bundles first, then the shipped
 * ones): the level count of each chapter, then the current chapter, its current level and that
 * level's areas, and the bonus words. The bonus words are the chapter's answer words, grouped by
 * length: a word of another level that the player spells in a row is a bonus word. Once the
 * chapter is in, the start-up chain goes on with sdk_load.
 */
using System.Collections.Generic;
using BetaLog;

public class WordLoadCommand : ICommand
{
    public void Execute()
    {
        Log.Info("~~~~~~~~~~~~~~WordLoadCommand Start~~~~~~~~~~~~~~~~");
        LevelData levelData = AppFacade.Instance.GetDataManager().LevelData;
        levelData.LoadLevelCountData();
        levelData.LoadChapter(OnLoadChapter);
    }

    private void OnLoadChapter(bool isLoad)
    {
        LevelData levelData = AppFacade.Instance.GetDataManager().LevelData;
        levelData.LoadLevel(levelData.currentLevel);
        levelData.Init();
        LoadExtraWords(levelData);
        Log.Info("Word library loaded: chapter " + levelData.currentChapter + " level " + levelData.currentLevel);

        CommandBinder.DispatchBinding("sdk_load");
        CommandBinder.RemoveBinding("word_load");
    }

    private void LoadExtraWords(LevelData levelData)
    {
        Dictionary<byte, List<string>> words = new Dictionary<byte, List<string>>();
        foreach (LevelInfo level in levelData.chapterData.levels)
        {
            foreach (AreaInfo area in level.areaList)
            {
                foreach (string answer in area.answers)
                {
                    string word = answer.ToLower();
                    List<string> list;
                    if (!words.TryGetValue((byte)word.Length, out list))
                    {
                        list = new List<string>();
                        words.Add((byte)word.Length, list);
                    }
                    if (!list.Contains(word))
                    {
                        list.Add(word);
                    }
                }
            }
        }
        foreach (var pair in words)
        {
            levelData.AddExtraWordToList(pair.Key, pair.Value);
        }
    }
}
