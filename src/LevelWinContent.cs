/*
 * Drives the level-win panel: it opens on the LevelWinDialogShow event, shows the next level
 * number, lets the reward controller update, then reveals the Next button. Play advances either
 * from the Next button or from the "LevelWinDialogNext" event raised by the reward gift panel.
 * Both paths mark shown hint guides as unlocked, request the next level's data and count a
 * completed level. OnLoadDataSuccess and DoClose coordinate through refreshLevel: if data arrives
 * while the panel is still showing, the scene change waits for DoClose, and otherwise it happens
 * at once. The scene change loads "Main", or opens the coming-soon dialog when every level is
 * finished.
 */
using System;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelWinContent : MonoBehaviour
{
    public Animator anim;
    public AnimationClip hidingAnimation;

    public Text levelText;
    public GameObject nextBtn;
    public LevelRewardCtrl LevelRewardContent;
    public WinDialog WinDialog { get; set; }

    private bool isShowing = false;
    private bool isClosing = false;
    private bool isAnimPlaying = false;
    private bool enableClickNext = false;///防止重复触发
    /// <summary>
    /// Set when level data loads while the panel is still open, so that DoClose performs the
    /// delayed scene change.
    /// </summary>
    private bool refreshLevel = false;//刷新关卡
    /// <summary>
    /// Set in PlayAni before its 0.5 s wait, so BlankAreaClick can reveal the button early during
    /// that wait.
    /// </summary>
    private bool nextBtnNeedShow = false;//下一关按钮在特殊奖励ani播完后才显示

    /// <summary>
    /// Listeners are added in Start and removed in OnDestroy, so they stay live while the object is
    /// inactive, which lets the show event reactivate it.
    /// </summary>
    private void Start()
    {
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.LevelWinDialogShow, Show);
        EventUtil.EventDispatcher.AddEventListener("LevelWinDialogNext", NextLevel);
    }

    private void OnDestroy()
    {
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.LevelWinDialogShow, Show);
        EventUtil.EventDispatcher.RemoveEventListener("LevelWinDialogNext", NextLevel);
    }

    /// <summary>
    /// 显示该界面
    /// </summary>
    public void Show()
    {
        nextBtnNeedShow = false;
        refreshLevel = false;
        enableClickNext = true;

        // The label gets unlockAbsLevel + 1; for example, unlockAbsLevel 4 passes 5 into the
        // localized format.
        levelText.text = string.Format(Language.Get("LevelWin_Text_Level"), AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel + 1);

        nextBtn.SetActive(false);
        LevelRewardContent.Init(this.WinDialog);

        gameObject.SetActive(true);
        isShowing = true;
        isClosing = false;
        if (anim != null)
        {
            isAnimPlaying = true;
            anim.SetTrigger("show");
            Timer.Schedule(this, 0.5f, () =>
            {
                isAnimPlaying = false;
                StartCoroutine(PlayAni());
            });
        }
        else
        {
            StartCoroutine(PlayAni());
        }
    }

    private IEnumerator PlayAni()
    {
        var waitTime = 0.1f;

        // When UpdateState returns false, the button is always shown after the delay. When it
        // returns true, the button is held back only if a box will show. For example, true and
        // IsWillShowBox true leave nextBtnNeedShow false, so neither PlayAni nor BlankAreaClick
        // shows it.
        if (LevelRewardContent.UpdateState())
        {
            nextBtnNeedShow = !LevelRewardContent.IsWillShowBox();
        }
        else
        {
            nextBtnNeedShow = true;
        }

        yield return new WaitForSeconds(0.5f);
        if (nextBtnNeedShow)
        {
            nextBtn.SetActive(true);
        }
    }

    public void NextButtonClick()
    {
        if (!enableClickNext)
            return;

        // Stays false until the next Show, so repeated taps request the next level only once.
        enableClickNext = false;

        if (PlayMaster.instance.classicGame.NormalhintGuideShowed)
        {
            AppFacade.Instance.GetDataManager().PlayerData.NormalHintUnlocked = true;
        }
        if (PlayMaster.instance.classicGame.PickspaceHintGuideShowed)
        {
            AppFacade.Instance.GetDataManager().PlayerData.PickspaceHintUnlocked = true;
        }
        if (PlayMaster.instance.classicGame.RevealwordHintGuideShowed)
        {
            AppFacade.Instance.GetDataManager().PlayerData.RevealWordHintUnlocked = true;
        }
        if (PlayMaster.instance.classicGame.SuperHintGuideShowed)
        {
            AppFacade.Instance.GetDataManager().PlayerData.SuperHintUnlocked = true;
        }

        // Close runs before the data request. With a close animation, isShowing is still true when
        // the load succeeds, so the scene change is deferred to DoClose. Without one, DoClose has
        // already run and OnLoadDataSuccess switches at once.
        Close();

        AppFacade.Instance.GetDataManager().LevelData.NextLevel(OnLoadDataSuccess);
        AppFacade.Instance.GetDataManager().PlayerData.CompleteLevelPerDay++;
        //数据上报
        Request.OpCompleteLevel();
    }

    /// <summary>
    /// When the panel is still showing, only refreshLevel is set, but the shop reports below still
    /// run. The coming-soon branch returns before those reports.
    /// </summary>
    void OnLoadDataSuccess()
    {
        if (isShowing)
        {
            refreshLevel = true;
        }
        else
        {
            WinDialog.Hide();
            
            if (AppFacade.Instance.GetDataManager().LevelData.FinishAllLevels())
            {
                UiManager.Instance.ShowDialog(DialogType.CommingSoonDialog, DialogShow.REPLACE_CURRENT, true);
                return;
            }
            else
            {
                AppFacade.Instance.GetSceneLoadManager().LoadSceneAsync("Main", LoadSceneMode.Single);
            }
        }

        if (AppFacade.Instance.GetDataManager().PropStatisticsData.IsRewardInGame())
        {
            ReportDataManager.shop_reword_all();
        }
        if (AppFacade.Instance.GetDataManager().PropStatisticsData.IsConsumeInGame())
        {
            ReportDataManager.shop_spend_all();
        }
    }

    /// <summary>
    /// Repeats the unlock, load and count steps of NextButtonClick without Close or the click
    /// guard; it runs from the gift panel's event while this panel is usually hidden, so the scene
    /// switches as soon as the data loads.
    /// </summary>
    private void NextLevel()
    {
        if (PlayMaster.instance.classicGame.NormalhintGuideShowed)
        {
            AppFacade.Instance.GetDataManager().PlayerData.NormalHintUnlocked = true;
        }
        if (PlayMaster.instance.classicGame.PickspaceHintGuideShowed)
        {
            AppFacade.Instance.GetDataManager().PlayerData.PickspaceHintUnlocked = true;
        }
        if (PlayMaster.instance.classicGame.RevealwordHintGuideShowed)
        {
            AppFacade.Instance.GetDataManager().PlayerData.RevealWordHintUnlocked = true;
        }
        if (PlayMaster.instance.classicGame.SuperHintGuideShowed)
        {
            AppFacade.Instance.GetDataManager().PlayerData.SuperHintUnlocked = true;
        }

        AppFacade.Instance.GetDataManager().LevelData.NextLevel(OnLoadDataSuccess);
        AppFacade.Instance.GetDataManager().PlayerData.CompleteLevelPerDay++;
        //数据上报
        Request.OpCompleteLevel();
    }

    public void BlankAreaClick()
    {
        if (nextBtnNeedShow && !nextBtn.activeSelf)
        {
            nextBtn.SetActive(true);
        }
    }

    public virtual void Close()
    {
        // isClosing stops a second close trigger during the animation. isShowing stays true until
        // DoClose, which OnLoadDataSuccess relies on.
        if (!isShowing || isClosing)
            return;

        isClosing = true;

        if (anim != null && hidingAnimation != null)
        {
            anim.SetTrigger("close");
            Timer.Schedule(this, hidingAnimation.length, DoClose);
        }
        else
        {
            DoClose();
        }
        Sound.instance.Play(Sound.Others.WinPanelClose);
    }

    protected void DoClose()
    {
        if (anim != null)
        {
            anim.transform.localScale = Vector3.one;
        }
        gameObject.SetActive(false);
        isShowing = false;

        isClosing = false;
        // Performs the scene change deferred by OnLoadDataSuccess.
        if (refreshLevel)
        {
            WinDialog.Hide();
            if (AppFacade.Instance.GetDataManager().LevelData.FinishAllLevels())
            {
                UiManager.Instance.ShowDialog(DialogType.CommingSoonDialog, DialogShow.REPLACE_CURRENT, true);
            }
            else
            {
                AppFacade.Instance.GetSceneLoadManager().LoadSceneAsync("Main", LoadSceneMode.Single);
            }
        }
    }
    /// <summary>
    /// Skips the close animation, the sound and the deferred scene change in DoClose.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
        isShowing = false;
    }
}
