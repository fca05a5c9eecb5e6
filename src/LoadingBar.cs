/*
 * Drives the loading-screen bar and decides when the held-back scene may activate. It takes the
 * AsyncOperation from the LoadingScene event. Each frame the shown value advances by 0.01 toward a
 * cap of 0.9 plus a tenth of load progress. Once the value reaches 0.98, it plays the show-up
 * animation, then activates the scene directly or after the privacy policy dialog closes.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
using BetaLog;

using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class LoadingBar : MonoBehaviour
{
    public Animator loadingAni;
    public AnimationClip showUpAnimationClip;

    bool entered = false;

    [SerializeField] Text progressBarText;
    [SerializeField] Image progressImage;

    //背景进度
    private AsyncOperation loadingSceneAsyncOperation = null;

    private float currentProcent;
    private float currentMaxProcent;
    private float Max_Procent = 0.9f;

    // Awake, not Start: LoadingScene is raised once, and a listener added later never hears it.
    void Awake()
    {
        EventUtil.EventDispatcher.AddEventListener<AsyncOperation>(GlobalEvents.LoadingScene, GetAsyncOperation);
        
    }

    void GetAsyncOperation(AsyncOperation loadingSceneAsyncOperation)
    {
        this.loadingSceneAsyncOperation = loadingSceneAsyncOperation;
    }

    void Update()
    {
        if(loadingSceneAsyncOperation != null)
        {
            // While activation is held back, progress stops at 0.9, so the cap ends at 0.9 + 0.09
            // = 0.99, just past the 0.98 trigger. Without an operation the cap stays at 0.9 and
            // the trigger is never reached.
            currentMaxProcent = Max_Procent + loadingSceneAsyncOperation.progress * 0.1f;
            if (currentProcent >= 0.98f && !entered)
            {
                // entered makes the coroutine start once, even though the condition stays true on
                // later frames.
                entered = true;
                StartCoroutine(ReadyEnter());
            }
        }
        else
        {
            currentMaxProcent = Max_Procent;
        }
        
        //进度条

        if (currentProcent < currentMaxProcent)
        {
            currentProcent += 0.01f;
            progressImage.fillAmount = currentProcent;
            progressBarText.text = (int)(progressImage.fillAmount * 100) + "%";
        }
        else
        {
            if(currentProcent > 0.98f)
            {
                SetProgressBarMax();
            }
        }
    }

    /// <summary>
    /// 将进度条增加为最大值时执行
    /// </summary>
    private void SetProgressBarMax()
    {
        progressImage.fillAmount = 1.0f;
        progressBarText.text = "100%";
    }

    IEnumerator ReadyEnter()
    {
        loadingAni.SetTrigger("ShowUp");
        // Waiting for the clip's length lets the show-up animation finish before activation or the
        // dialog.
        yield return new WaitForSeconds(showUpAnimationClip.length);

        if (!UPlayerPrefs.GetBool(PrefKeys.PrivacyPolicyShown, false))
        {
            yield return ShowPrivacyPolicy();
        }
        else
        {
            loadingSceneAsyncOperation.allowSceneActivation = true;
        }
    }

    IEnumerator ShowPrivacyPolicy()
    {
        Dialog dlg = UiManager.Instance.ShowDialog(DialogType.PrivacyPolicyDialog, DialogShow.REPLACE_CURRENT);
        if (dlg != null)
        {
            dlg.onDialogClosed += (dialog) =>
            {
                loadingSceneAsyncOperation.allowSceneActivation = true;
            };
        }
        else
        {
            yield return new WaitForSeconds(0.1f);
            yield return ShowPrivacyPolicy();
        }
    }

    void OnDestroy()
    {
        EventUtil.EventDispatcher.RemoveEventListener<AsyncOperation>(GlobalEvents.LoadingScene, GetAsyncOperation);
    }
} // class LoadingBar
