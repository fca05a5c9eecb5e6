/*
 * Runs actions on the main thread: queued actions run in the next Update of the Loom object,
 * which is created on first use and survives scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Loom : MonoBehaviour
{
    private static Loom m_Instance;
    private static readonly List<Action> m_Actions = new List<Action>();

    public static void QueueOnMainThread(Action action)
    {
        lock (m_Actions)
        {
            m_Actions.Add(action);
        }
        if (m_Instance == null)
        {
            var go = new GameObject("Loom");
            DontDestroyOnLoad(go);
            m_Instance = go.AddComponent<Loom>();
        }
    }

    private void Update()
    {
        Action[] actions;
        lock (m_Actions)
        {
            actions = m_Actions.ToArray();
            m_Actions.Clear();
        }
        foreach (var action in actions)
        {
            action();
        }
    }
}
