/*
 * An asset that holds a list of integers and can be created from the Unity Assets menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class LevelCountData : ScriptableObject
{
	public List<int> levelCount;
}
