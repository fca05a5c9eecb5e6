/*
 * Exposes a ConsoleManager singleton found in the scene and reports whether test URLs apply, plus
 * a response shape pairing a code with business data.
 */
using BetaLog;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class UserLevelConfigResponse
{
    public int code;
    public JsBusinessData data;
}

public class ConsoleManager : MonoBehaviour
{
    private static ConsoleManager instance;

    public GameObject debugger;

    /// <summary>
    /// Searches the scene only while no instance is cached, and returns null when none exists.
    /// </summary>
    public static ConsoleManager _instacne
    {
        get
        {
            if (instance == null)
            {
                var manager = FindObjectOfType<ConsoleManager>();
                instance = manager;
                return manager;
            }
            return instance;
        }
    }

    public bool UseTestURL
    {
        get { return !PlatformAndroid.AppIsRelease(); }
    }

    private void Awake()
    {
        Init();
    }

    public void Init()
    {

    }
}
