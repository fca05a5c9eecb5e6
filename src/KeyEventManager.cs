/*
 * Android back key: on Escape the listeners are asked from high to low priority, the latest
 * added first, until one of them handles the key (returns true).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class KeyEventManager : MonoBehaviour
{
    public enum Priority
    {
        high,
        lower
    }

    private readonly Dictionary<Priority, List<Func<bool>>> m_Listeners = new Dictionary<Priority, List<Func<bool>>>
    {
        { Priority.high, new List<Func<bool>>() },
        { Priority.lower, new List<Func<bool>>() }
    };

    public void AddBackPressListener(Priority priority, Func<bool> listener)
    {
        m_Listeners[priority].Add(listener);
    }

    public void RemoveBackPressListener(Priority priority, Func<bool> listener)
    {
        m_Listeners[priority].Remove(listener);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackPressed();
        }
    }

    private void OnBackPressed()
    {
        foreach (Priority priority in new[] { Priority.high, Priority.lower })
        {
            var list = m_Listeners[priority].ToArray();
            for (int i = list.Length - 1; i >= 0; i--)
            {
                if (list[i]())
                    return;
            }
        }
    }
}
