/*
 * Runs a parameterless callback once after a delay in seconds by starting a coroutine on the given
 * MonoBehaviour; with a null or destroyed behaviour nothing is scheduled.
 */
using System.Collections;
using UnityEngine;

public class Timer
{
	public delegate void Task();

	private static MonoBehaviour behaviour;

	public static void Schedule(MonoBehaviour _behaviour, float delay, Task task)
	{
		behaviour = _behaviour;
		if (!(behaviour == null))
		{
			behaviour.StartCoroutine(DoTask(task, delay));
		}
	}

	private static IEnumerator DoTask(Task task, float delay)
	{
		yield return new WaitForSeconds(delay);
		if (task != null)
		{
			task();
		}
	}
}
