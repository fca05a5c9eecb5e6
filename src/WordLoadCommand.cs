/*
 * Loads the word library at start-up (the downloaded "online" bundles first, then the shipped
 * ones): the level count of each chapter, then the current chapter, its current level and that
 * level's areas, and the chapter's bonus words. Once the chapter is in (or found missing), the
 * start-up chain goes on with sdk_load.
 */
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
        // Past the last chapter there is none to load: the start goes on, and Home's play button
        // opens the coming-soon dialog.
        if (isLoad)
        {
            levelData.LoadLevel(levelData.currentLevel);
            levelData.Init();
            levelData.LoadExtraWords();
        }
        Log.Info("Word library loaded: chapter " + levelData.currentChapter + " level " + levelData.currentLevel);

        CommandBinder.DispatchBinding("sdk_load");
        CommandBinder.RemoveBinding("word_load");
    }
}
