/*
 * The background images served by the game server's onlineimg request (LoadBackGroundCommand).
 * JSON shape:
 *   { "list": [ { "level": 1, "url": "http://.../bg_1.jpg" }, { "level": 21, "url": "http://.../bg_2.jpg" } ] }
 * "level" is the 1-based absolute level from which an image is shown; it stays until the entry
 * with the next higher level. A chapter's images are those in force on its levels, found through
 * the levels-per-chapter table (LevelData.LevelCountData).
 */
using System.Collections.Generic;

public class OnlineBackgroundList
{
    public List<OnlineBackgroundData> list = new List<OnlineBackgroundData>();

    public void SortByLevel()
    {
        list.Sort((a, b) => a.level.CompareTo(b.level));
    }

    /// <summary>
    /// 章节内各关卡用到的背景图
    /// </summary>
    public List<string> GetListUrlByChapter(uint chapter)
    {
        List<string> urls = new List<string>();
        LevelCountData countData = AppFacade.Instance.GetDataManager().LevelData.LevelCountData;
        if (countData == null || chapter > countData.levelCount.Count)
        {
            return urls;
        }
        int firstLevel = 1;
        for (int i = 0; i < chapter - 1; i++)
        {
            firstLevel += countData.levelCount[i];
        }
        int lastLevel = firstLevel + countData.levelCount[(int)chapter - 1] - 1;

        string first = GetUrlByBackgroundName(firstLevel);
        if (!string.IsNullOrEmpty(first))
        {
            urls.Add(first);
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].level > firstLevel && list[i].level <= lastLevel)
            {
                urls.Add(list[i].url);
            }
        }
        return urls;
    }

    /// <summary>
    /// 该关卡 (从1开始的绝对关卡) 的背景图，没有时为空
    /// </summary>
    public string GetUrlByBackgroundName(int levelNumber)
    {
        string url = string.Empty;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].level <= levelNumber)
            {
                url = list[i].url;
            }
        }
        return url;
    }
}
