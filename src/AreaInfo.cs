/*
 * One area's answer words, its letter string and two tags.
 */
using System.Collections.Generic;

public class AreaInfo
{
	public List<string> answers = new List<string>();

	public string letters;

	public string fixedTag;

	public bool hintedTag;
}
