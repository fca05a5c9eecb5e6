/*
 * One chapter file (level/chapter_N): its levels in play order.
 */
using System.Collections.Generic;

public class ChapterInfo
{
    public List<LevelInfo> levels = new List<LevelInfo>();
    public List<string[]> extraWords; // the chapter's bonus words grouped by length: index 0 = 3 letters, 1 = 4 letters, 2 = 5 letters
}
