/*
 * One level: its number and the list of its areas.
 */
using System.Collections.Generic;

public class LevelInfo
{
	public int no;

	public List<AreaInfo> areaList = new List<AreaInfo>();
}
