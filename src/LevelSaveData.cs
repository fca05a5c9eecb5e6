/*
 * Saved progress for one level as an ordered list of letter states.
 */
using System.Collections.Generic;

public class LevelSaveData
{
	public List<LetterStatus> letterStatusList = new List<LetterStatus>();
}
