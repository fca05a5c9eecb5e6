/*
 * Picks the first scene, Home if the privacy policy was already shown and Main otherwise, then
 * starts menu music and loads that scene asynchronously.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using BetaLog;

public class LoadSceneCommand : ICommand
{
    public void Execute()
    {
        Log.Info("~~~~~~~~~~~~~~LoadSceneCommand Start~~~~~~~~~~~~~~~~");
        string sceneName = UPlayerPrefs.GetBool(PrefKeys.PrivacyPolicyShown, false) ? "Home" : "Main";
        Log.Info("正在进入" + sceneName + "Scene...");

        /// 添加背景音乐.
        Music.instance.Play(Music.Type.Menu);

        AsyncOperation loadingSceneAsyncOperation = SceneManager.LoadSceneAsync(sceneName);
        // Activation is held back, and the operation is handed out through LoadingScene.
        // LoadingBar lets the scene in after its bar and any privacy dialog are done.
        loadingSceneAsyncOperation.allowSceneActivation = false;

        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.LoadingScene, loadingSceneAsyncOperation);
    }

} // class LoadSceneCommand
