/*
 * One chapter file (level/chapter_N): its levels in play order.
 */
using System.Collections.Generic;

public class ChapterInfo
{
    public List<LevelInfo> levels = new List<LevelInfo>();
}
