/*
 * Reports every logged exception to ReportDataManager and, once the Home scene has loaded, reloads
 * Home when the app resumes after at least 120 minutes away. Awake subscribes both handlers.
 * Loading Home sets init, which arms the pause tracking. OnApplicationPause keeps the timestamp
 * that the resume check measures against.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AppRestartManager : MonoBehaviour
{
    private bool init;
    private DateTime time;
    private void Awake()
    {
        SceneManager.sceneLoaded += SceneLoad;
        // The handler is static and added on each Awake, so every instance that wakes adds one
        // more subscription.
        CatchunHandleException();
    }
    static void CatchunHandleException()
    {
        Application.logMessageReceived += (condition, trace, type) =>
        {
            // Only LogType.Exception matches by name; Error, Assert and Warning entries are not
            // sent.
            if (type.ToString().Equals("Exception"))
            {
                ReportDataManager.PostUseExceptoin_new(condition, trace);
            }
        };
    }
    private void OnDisable()
    {
        SceneManager.sceneLoaded -= SceneLoad;
    }
    private void SceneLoad(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "Home")
        {
            init = true;
            Init();
        }
    }
    private void Init()
    {
        Scene preScene = SceneManager.GetSceneByName("DontDestroyOnLoad");
    }
    private void OnApplicationPause(bool pause)
    {
        if (!init)
        {
            return;
        }
        if (!pause)
        {
            // time holds the last pause or resume; paused at 10:00 and resumed at 12:05 gives 125
            // minutes, so Home reloads.
            if (DateTime.Now.Subtract(time).TotalMinutes >= 120)
            {
                Restart();
            }
            time = DateTime.Now;
        }
        else
        {
            time = DateTime.Now;
        }
    }

    private void Restart()
    {
        AppFacade.Instance.GetSceneLoadManager().LoadSceneAsync("Home", LoadSceneMode.Single);
    }
    private static Dictionary<string, GameObject> dontdestroyDictionary = new Dictionary<string, GameObject>();
}
