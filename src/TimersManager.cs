/*
 * Timers keyed by an owner object: a callback after a delay, a given number of times or for as
 * long as the owner lives. Timers of an owner that was destroyed are dropped. The manager adds
 * itself under its name on the first timer, so timers work before AppSdkCommand adds it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TimersManager : MonoBehaviour
{
    private class TimerItem
    {
        public object owner;
        public float interval;
        public float nextTime;
        public int remain;          // < 0: until the owner is gone
        public Action callback;
    }

    private static TimersManager m_Instance;
    private readonly List<TimerItem> m_Timers = new List<TimerItem>();

    private static TimersManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = AppFacade.Instance.AddManager<TimersManager>("TimersManager");
            }
            return m_Instance;
        }
    }

    public static void SetTimer(object owner, float seconds, int repeat, Action callback)
    {
        Instance.m_Timers.Add(new TimerItem { owner = owner, interval = seconds, nextTime = Time.time + seconds, remain = repeat, callback = callback });
    }

    public static void SetTimer(object owner, float seconds, Action callback)
    {
        SetTimer(owner, seconds, 1, callback);
    }

    public static void SetLoopableTimer(object owner, float interval, Action callback)
    {
        SetTimer(owner, interval, -1, callback);
    }

    private static bool OwnerGone(object owner)
    {
        var unityObject = owner as UnityEngine.Object;
        return !ReferenceEquals(unityObject, null) && unityObject == null;
    }

    private void Update()
    {
        foreach (var timer in m_Timers.ToArray())
        {
            if (OwnerGone(timer.owner))
            {
                m_Timers.Remove(timer);
                continue;
            }
            if (Time.time < timer.nextTime)
                continue;
            timer.nextTime += timer.interval;
            if (timer.remain > 0 && --timer.remain == 0)
                m_Timers.Remove(timer);
            if (timer.callback != null)
                timer.callback();
        }
    }
}
