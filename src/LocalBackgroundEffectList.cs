/*
 * Finds a level's background effect name by scanning a list of level-to-effect entries in order.
 */
using System;
using System.Collections.Generic;

public class LocalBackgroundEffectList
{
    public List<LocalBackgroundEffectData> ListEffect = new List<LocalBackgroundEffectData>();

    public string GetEffectNameByLevelId(string levelId)
    {
        int i = 0;
        while (i < this.ListEffect.Count)
        {
            // Ordinal comparison; the first matching entry wins, and no match returns
            // string.Empty.
            if (this.ListEffect[i].LevelId.Equals(levelId))
            {
                return this.ListEffect[i].EffectName;
            }
            i++;
        }
        return string.Empty;
    }
}
