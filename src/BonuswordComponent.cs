/*
 * Runs the bonus word feature. A found bonus word flies to the icon; then its score from the bonus
 * config, plus 5 when the word is flagged as extra, goes both to the circular progress bar and to
 * bonusData. The bar queues that energy, and when its fill reaches one it calls
 * FinishCurrentCircle, which resets the bar from bonusData and plays the reward sound. Tapping the
 * lit icon spends a hint through bonusData.UseBonus and runs the normal hint. Init must run first:
 * it stores the game, creates both caches and hooks the finish callback that OnDestroy removes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// bonu组件
/// </summary>
public class BonuswordComponent : MonoBehaviour
{
    // 副本数据
    private ClassicGame classicGame;

    /// <summary>
    /// Bonu图标
    /// </summary>
    public Transform bonuswordIconTrans;
    /// <summary>
    /// 飞行动画的时间
    /// </summary>
    public float newfindWordFlyTime;
    /// <summary>
    /// 飞行的动画曲线
    /// </summary>
    public AnimationCurve newfindWordCurve;
    /// <summary>
    /// 进度条
    /// </summary>
    public CircleProgressBar progressbar;
    /// <summary>
    /// 文字的view
    /// </summary>
    public BonusView BonusView;

    /// <summary>
    /// 收集成功Animator
    /// </summary>
    public Animator BonusFindAnimator;

    /// <summary>
    /// 找到词的时候，是否有额外的消息
    /// </summary>
    private bool hasExtra = false;

    // 缓存解析结果
    private Dictionary<string, bool> HasExtraCacheDictionary;

    // 缓存解析结果
    private Dictionary<string, bool> BonusInUserGuide;
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="classicGame"></param>
    public void Init(ClassicGame classicGame)
    {
        // 初始化数据
        this.classicGame = classicGame;

        // Each Init call adds this handler once more to the bar's multicast action, and OnDestroy
        // removes one copy.
        progressbar.AddFinishAction(FinishCurrentCircle);
        progressbar.Init(AppFacade.Instance.GetDataManager().bonusData.Bonusprogress_currentNum,
                         AppFacade.Instance.GetDataManager().bonusData.Progress_MaxNum);
        this.BonusView.RefreshUI();

        HasExtraCacheDictionary = new Dictionary<string, bool>();
        BonusInUserGuide = new Dictionary<string, bool>();
    }


    /// <summary>
    /// 新发现bonu的时候执行飞行动画(飞行道具=>飞行路线点=>目标点)
    /// </summary>
    public void NewFindBonuswordAni(string bonusWord, GameObject flyPar)
    {

        flyPar.SetActive(true);
        // The effect moves to the icon's world position over the ArtParam time and curve; the word
        // is collected only in OnComplete, so the score lands after the flight ends.
        flyPar.transform.DOMove(bonuswordIconTrans.position, PlayMaster.instance.ArtParam.newfindBonusWordFlyTime).SetEase(PlayMaster.instance.ArtParam.newfindBonusWordCurve).OnComplete(() =>
        {

            // The flying object goes back to its pool before a hit effect is taken from a second
            // pool and placed on the icon.
            RuntimeEffectPool.instance.NewBonuswordEffectPool.Recycle(flyPar);
            GameObject newfindBonusWordEffect = RuntimeEffectPool.instance.NewBonuswordHitEffectPool.Allocate();
            newfindBonusWordEffect.transform.position = bonuswordIconTrans.position;
            newfindBonusWordEffect.SetActive(true);

            BonusFindAnimator.SetTrigger(Animator.StringToHash("jump"));
            AddBonusWord(bonusWord);
            Sound.instance.Play(Sound.Others.Bonus_Progress_Get);
        });
    }

    /// <summary>
    /// 检查是否还有未点击的bonus
    /// </summary>
    /// <param name="word">带入的词</param>
    /// <returns></returns>
    public bool HasBonusGuid(string word)
    {

        // Scores the word the same way AddBonusWord does, so the check in bonusData sees the score
        // the word would add; the result is whatever AddTempWord returns.
        int length = word.Length;
        int score = BonusScore(length);

        // 有额外奖励
        if (GetHasExtraForWord(word))
        {
            // This lookup stores the extra flag in the per-word cache, so a later AddBonusWord for
            // the same word reuses this answer even after hasExtra has changed.
            return AppFacade.Instance.GetDataManager().bonusData.AddTempWord(score, 5);
        }
        else
        {
            return AppFacade.Instance.GetDataManager().bonusData.AddTempWord(score);
        }
    }

    /// <summary>
    /// 是否是Bonus的第一次引导
    /// </summary>
    /// <param name="word"></param>
    /// <returns></returns>
    public bool BeforeFirstFindBonus(string word = "")
    {

        // Returns true only while the stored guidance flag is still false and the user guide is
        // not active; once the flag is set, the answer is false without touching the cache.
        if (!UPlayerPrefs.GetBool("noviceguidance_fillbonus", false))
        {
            bool inUserGuide = false;
            // The guide-mode answer is cached per word, with the empty string as the key for calls
            // without a word, so each word asks the user guide only once.
            if (BonusInUserGuide.ContainsKey(word))
            {

                inUserGuide = BonusInUserGuide[word];
            }
            else
            {
                inUserGuide = PlayMaster.instance.userGuide.BeInUserGuideMode();
                BonusInUserGuide[word] = inUserGuide;
            }

            if (!inUserGuide)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 退出的时候移除监听
    /// </summary>
    void OnDestroy()
    {
        progressbar.RemoveFinishAction(FinishCurrentCircle);
    }

    /// <summary>
    /// 完成当前环节
    /// </summary>
    void FinishCurrentCircle()
    {

        progressbar.ResetData(AppFacade.Instance.GetDataManager().bonusData.Bonusprogress_currentNum,
                        AppFacade.Instance.GetDataManager().bonusData.Progress_MaxNum);
        BetaLog.Log.Info("重置进度");
        RefreshUI();

        ReportDataManager.GamePlay_Bonusword_Reward_Get();
        Sound.instance.Play(Sound.Others.Bonus_Gift_Get);

    }
    /// <summary>
    /// 添加(成功收集)Bonu词
    /// </summary>
    /// <param name="word"></param>
    public void AddBonusWord(string word)
    {
        // When bonusData reports BeLightNumMax as false, the word is not scored; the message shows
        // once, until ClickBonus_Light clears BonusToastShowOnce again.
        if (!AppFacade.Instance.GetDataManager().bonusData.BeLightNumMax())
        {
            if (AppFacade.Instance.GetDataManager().ProcessData.BonusToastShowOnce)
            {
                return;
            }
            else
            {
                AppFacade.Instance.GetDataManager().ProcessData.BonusToastShowOnce = true;
            }

            UiManager.Instance.ShowMessage(string.Format("You already have {0} free hints and can't" +
                "\n gain any more.  Use one now to collect" +
                " \nmore bonus words!", AppFacade.Instance.GetDataManager().bonusData.GetMaxLight()));
            return;
        }

        // 额外星数
        if (GetHasExtraForWord(word))
        {
            AddBonusWord(word.Length, 5, word);
        }
        else
        {
            AddBonusWord(word.Length, 0, word);
        }
        // Because the flag is set after scoring, the next bonus word not yet in the cache counts
        // as extra until the timer clears it.
        hasExtra = true;
        // 五秒之后重置额外标记
        Timer.Schedule(this, 5, () =>
        {
            hasExtra = false;
            return;
        });
    }

    /// <summary>
    /// The bonus score of a word of this length from the bonus config; 1 where it has none.
    /// </summary>
    int BonusScore(int length)
    {
        int score;
        BonusOnlineData bonusonlineData = AppFacade.Instance.GetDataManager().bonusData.bonusonlineData;
        // Falls back to 1 when the config is missing or has no entry for this length; with
        // bonus_length mapping 4 to 2, a four-letter word scores 2.
        if (bonusonlineData == null || !bonusonlineData.bonus_length.TryGetValue(length, out score))
        {
            score = 1;
        }
        return score;
    }

    /// <summary>
    /// 添加(成功收集)Bonu词
    /// </summary>
    /// <param name="wordLength"></param>
    public void AddBonusWord(int wordLength, int exScore = 0, string word = "")
    {
        if (BeforeFirstFindBonus(word))
        {
            FirstFindBonus();
        }

        int score = BonusScore(wordLength);
        // 额外星数
        score += exScore;

        // The same score feeds the progress bar animation and bonusData; for example, 2 plus an
        // extra of 5 adds 7 to both.
        progressbar.AddEnergy(score);
        AppFacade.Instance.GetDataManager().bonusData.AddWord(score);
        this.BonusView.RefreshText();

        // 没有到最大但是已经点了，那么不为0
        if (AppFacade.Instance.GetDataManager().bonusData.Times >= 2 &&
            AppFacade.Instance.GetDataManager().bonusData.BonusLightNum >= 1 &&
            AppFacade.Instance.GetDataManager().bonusData.Times - AppFacade.Instance.GetDataManager().bonusData.BonusLightNum == 1)
        {
            // Reached when Times is at least 2, at least one hint is held and Times exceeds the
            // hint count by exactly one, for example Times 3 with 2 hints.
            BonusSecondGuid();
        }
    }

    /// <summary>
    /// 点击Bonu道具
    /// </summary>
    public void ClickBonus_Dark()
    {
        UiManager.Instance.ShowDialog(DialogType.BonusDialog, DialogShow.REPLACE_CURRENT);
    }

    /// <summary>
    /// 点击Bonu道具
    /// </summary>
    public void ClickBonus_Light()
    {
        // 当前是否有进度
        bool beLightMax = !AppFacade.Instance.GetDataManager().bonusData.BeLightNumMax();

        //使用hint道具
        if (!AppFacade.Instance.GetDataManager().bonusData.UseBonus())
        {
            BetaLog.Log.Info("Bonus 使用不成功");
            this.BonusView.RefreshUI();
            return;
        }

        // beLightMax was taken before UseBonus and is true when BeLightNumMax was false at that
        // point; in that case the bar fill is reset to zero.
        if (beLightMax)
        {
            progressbar.ResetProgressBar();
        }


        classicGame.skillManager.normalHint.Hint(bonuswordIconTrans);
        // Clearing this lets AddBonusWord show its message again the next time it refuses a word.
        AppFacade.Instance.GetDataManager().ProcessData.BonusToastShowOnce = false;
        ReportDataManager.GamePlay_Bonusword_Use();

        this.BonusView.RefreshUI();
        
    }
    #region 节点桥接
    /// <summary>
    /// 外部界面刷新
    /// </summary>
    public void RefreshUI()
    {
        this.BonusView.RefreshUI();
    }
    #endregion

    #region 引导
    /// <summary>
    /// 是否时第一次bonus
    /// </summary>
    public void FirstFindBonus()
    {
        BetaLog.Log.Info("Bonus 第一次找到词");
        if (PlayMaster.instance.classicGame.ShowBonusFillGuide())
        {
            PlayMaster.instance.userGuide.InitUserGuide(UserGuid.GuideType.FillBonusGuidance);
        }
    }

    /// <summary>
    /// 第二次连续找到词的时候的引导
    /// </summary>
    public void BonusSecondGuid()
    {
        BetaLog.Log.Info("Bonus 有一个灯泡的情况下，又找到5个词");
        if (PlayMaster.instance.classicGame.ShowGetBonusWordGuidance())
        {
            PlayMaster.instance.userGuide.InitUserGuide(UserGuid.GuideType.GetBonusWordGuidance);
        }
    }

    /// <summary>
    /// Returns the cached answer for a word if there is one; otherwise it stores the current
    /// hasExtra value for that word and returns it, so a word keeps its first answer for the life
    /// of this component.
    /// </summary>
    private bool GetHasExtraForWord(string word)
    {
        // 缓存命中
        if (HasExtraCacheDictionary.ContainsKey(word))
        {
            return HasExtraCacheDictionary[word];
        }
        HasExtraCacheDictionary[word] = hasExtra;

        return hasExtra;
    }
    #endregion
}
