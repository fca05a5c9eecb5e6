/*
 * Runs the piggy bank payout sequence. Init takes the first offered IAP item and sets the coin
 * plan: collected flowers times the item's rate, capped by its accumulation limit. It then
 * positions the fill bar and starts PlayDlay, which waits out hidingAnimation before starting
 * PlayUiAnimation. PlayUiAnimation credits the balance, counts flowers down and coins up, and its
 * coin tween's completion starts RubyFlyCoroutine. That coroutine ends in RefreshUi, which either
 * closes with PiggyBankFinish or replaces this dialog with the shop piggy bank dialog.
 * OnSkipAnimation stops tweens and coroutines and jumps straight to RefreshUi.
 */
using DG.Tweening;
using EventUtil;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PiggyBankAccountDialog : ShopBaseDialog
{
	public IapType iapType;

	public GameObject loadingObj;

	public GameObject RubyFly;

	public GameObject RubyFlyEffect;

	public GameObject Coin;

	public Transform AddCoinsTrans;

	public Transform TextFlowerTrans;

	public Transform FillAmountEffect;

	public Image ImageSlider;

	public Text TextFlowers;

	public Text TextAddCoins;

	public Text TextTotalCoins;

	public Spine.Unity.SkeletonGraphic SkeletonGraphic;

	public AnimationClip BubbleShowAnimationClip;

	public Button MaskButton;

	public List<GameObject> ListRuby;

	public float FillDuration = 0.3f;

	public DOTweenPath TweenPath;

	/// <summary>
	/// Holds only the flower and coin count tweens so OnSkipAnimation can kill them; the scale and
	/// colour tweens are not stored and finish on their own.
	/// </summary>
	private List<Tweener> _listTweener = new List<Tweener>();

	//宝石宝箱ui表现等级
	private readonly string[,] _skeletonAnimationArray = new[,] {
		{	"piggerpank1_idle",
			"piggerpank1_A",
			"piggerpank1_B",
			"piggerpank1_C",
			"piggerpank1_idleB"
		},
		{
			"piggerpank2_idle",
			"piggerpank2_A",
			"piggerpank2_B",
			"piggerpank2_C",
			"piggerpank2_idleB"
		},
		{
			"piggerpank3_idle",
			"piggerpank3_A",
			"piggerpank3_B",
			"piggerpank3_C",
			"piggerpank3_idleB"
		},
		{
			"piggerpank3_idle",
			"piggerpank3_A",
			"piggerpank3_B",
			"piggerpank3_C",
			"piggerpank3_idleB"
		},
		{
			"piggerpank3_idle",
			"piggerpank3_A",
			"piggerpank3_B",
			"piggerpank3_C",
			"piggerpank3_idleB"
		},
	};

	/// <summary>
	/// Display-only counter that the coin tween drives from 0 up to _planRewardCoins.
	/// </summary>
	private int _rewardCoins = 0;
	/// <summary>
	/// Amount actually added to CurrencyBalance; lower than the plan when the limit is hit, and
	/// left at 0 when the balance is already at or over the limit.
	/// </summary>
	private int _finallyRewardedCoins = 0;
	/// <summary>
	/// Set in Init to floor(flowerScore × coinaccumulation), then capped at accumulationlimit: 37
	/// flowers × 2.5 gives 92.5, floored to 92, then min(92, limit).
	/// </summary>
	private int _planRewardCoins = 0;
	/// <summary>
	/// Balance snapshot taken in Init before this payout is credited; every later comparison uses
	/// this value, not the live balance.
	/// </summary>
	private int _currentCoins;

	/// <summary>
	/// Set when this payout takes the balance from below the limit to at or above it; forces
	/// RefreshUi to open the shop dialog.
	/// </summary>
	private bool _bFirstCollectFull;
	/// <summary>
	/// Set by the first RefreshUi pass so any later call only disables MaskButton and returns, e.g.
	/// a skip after the coroutine already reached RefreshUi.
	/// </summary>
	private bool _bFirstRefreshUi;

	private List<IapItem> _listItem;
	private IapItem _item;

    protected override void Init()
    {
		// MaskButton is enabled only from the start of PlayUiAnimation until RefreshUi.
		MaskButton.interactable = false;

		bool isRemoveAdUser = AppFacade.Instance.GetDataManager().PlayerData.IsRemoveAd;
		IapStore iapStore = AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData.IapStore;
		int Level = AppFacade.Instance.GetDataManager().PiggyBankData.Level;
		int flowerScore = AppFacade.Instance.GetDataManager().PiggyBankData.FlowerScore;

		// A cached list is reused, and a freshly fetched one is stored back, so PiggyBankDialog
		// reads the same first item.
		_listItem = AppFacade.Instance.GetDataManager().PiggyBankData.ShowingIapList;
		//显示列表未初始化，重新获取
		if (_listItem == null || _listItem.Count == 0)
		{
            _listItem = iapStore.GetPiggyBankIapItem(Level);
            AppFacade.Instance.GetDataManager().PiggyBankData.ShowingIapList = _listItem;
		}

		// With no item for this level there is nothing to pay out; base.CloseDialog is used so the
		// override below does not raise PiggyBankFinish a second time.
		if (_listItem.Count == 0)
		{
			EventDispatcher.TriggerEvent(GlobalEvents.PiggyBankFinish);
			base.CloseDialog();
			return;

		}
		_item = _listItem[0];

		//每次打开时清空数据
		_rewardCoins = 0;
		_finallyRewardedCoins = 0;
		_planRewardCoins = Mathf.FloorToInt(flowerScore * _item.coinaccumulation);

		_currentCoins = AppFacade.Instance.GetDataManager().PiggyBankData.CurrencyBalance;
		//计算achievedCoin
		_planRewardCoins = (_planRewardCoins > _item.accumulationlimit ? _item.accumulationlimit : _planRewardCoins);
		int limitCoin = _item.piggybanklimitcoins;

		//左面板初始条显示
		float fillAmount = (float)_currentCoins / limitCoin;
		if (fillAmount != 0f && fillAmount < 0.1f)
		{
			fillAmount = 0.1f;
		}
		ImageSlider.fillAmount = fillAmount;
        RectTransform parentRect = ImageSlider.GetComponent<RectTransform>();
		// Local X is measured from the slider's centre, so fill 0.5 maps to 0; with width 400 and
		// fill 0.25 the effect sits at -100.
		FillAmountEffect.transform.SetLocalX((fillAmount - 0.5f) * parentRect.rect.width);
		// A full bar hides the effect, and RubyFlyCoroutine then skips moving it because it checks
		// activeInHierarchy.
		if (fillAmount == 1f)
		{
			FillAmountEffect.gameObject.SetActive(false);
		}

		InitUi();
		this.StartCoroutine(PlayDlay());
    }

    /// <summary>
    /// External closes raise PiggyBankFinish here; the internal paths call base.CloseDialog and
    /// raise it themselves.
    /// </summary>
    public override void CloseDialog()
    {
        base.CloseDialog();
        EventDispatcher.TriggerEvent(GlobalEvents.PiggyBankFinish);
    }


    /// <summary>
    /// Uses row Level of the animation table, so Level must be 0–4. Column 0 is used for Empty,
    /// Little and AboveLimit, and column 4 for Full.
    /// </summary>
    private void InitUi()
	{
		int Level = AppFacade.Instance.GetDataManager().PiggyBankData.Level;
		//第一次从左面板弹出时：显示adjust，limit
		int adjustCoini = _item.piggybankadjustcoins;
		int limitCoin = _item.piggybanklimitcoins;
		int flowerScore = AppFacade.Instance.GetDataManager().PiggyBankData.FlowerScore;

		switch (AppFacade.Instance.GetDataManager().PiggyBankData.GetCurrentState(adjustCoini, limitCoin))
		{
			case PiggyBankData.State.Empty:
				SkeletonGraphic.AnimationState.SetAnimation(0, _skeletonAnimationArray[Level, 0], false);
				break;
			case PiggyBankData.State.Little:
				SkeletonGraphic.AnimationState.SetAnimation(0, _skeletonAnimationArray[Level, 0], false);
				break;
			case PiggyBankData.State.AboveLimit:
				SkeletonGraphic.AnimationState.SetAnimation(0, _skeletonAnimationArray[Level, 0], false);
				break;
			case PiggyBankData.State.Full:
				SkeletonGraphic.AnimationState.SetAnimation(0, _skeletonAnimationArray[Level, 4], false);
				break;
		}

		TextFlowers.text = flowerScore.ToString();
	}

	private IEnumerator PlayDlay()
	{
		yield return new WaitForSeconds(hidingAnimation.length);
		StartCoroutine(PlayUiAnimation());
	}

	/// <summary>
	/// Waits 0.9 s, then plays the break sound 8 times with gaps of 0.06 to 0.13 s (0.76 s in all).
	/// After another 0.5 s it shows the tip and coin.
	/// </summary>
	private IEnumerator RubyFlyCoroutine()
	{
		yield return new WaitForSeconds(0.9f);
		for (int i = 0; i < 8; i++)
		{
			Sound.instance.Play(Sound.Others.PIGGY_BREAK);
			yield return new WaitForSeconds(0.06f + 0.01f * i);
		}
		yield return new WaitForSeconds(.5f);
		anim.SetTrigger("showTip");
		Coin.gameObject.SetActive(true);
        //刷新Ui
        TextTotalCoins.text = AppFacade.Instance.GetDataManager().PiggyBankData.CurrencyBalance.ToString();
		// Target fill uses the same 0.1 floor as Init; 150 + 50 coins of a 200 limit gives 1.0.
		float fillAmount = (float)(_currentCoins + _finallyRewardedCoins) / _item.piggybanklimitcoins;
		if (fillAmount != 0f && fillAmount < 0.1f)
		{
			fillAmount = 0.1f;
		}
		ImageSlider.DOFillAmount(fillAmount, FillDuration);
		RectTransform parentRect = ImageSlider.GetComponent<RectTransform>();
		if (FillAmountEffect.gameObject.activeInHierarchy)
		{
			FillAmountEffect.transform.DOLocalMoveX((fillAmount - 0.5f) * parentRect.rect.width, FillDuration);
		}

		yield return new WaitForSeconds(2f);

		// Reached only when the coroutine is not stopped by OnSkipAnimation during the final 2 s
		// wait.
		RefreshUi();
	}

	/// <summary>
	/// With limit 200: current 100 and plan 80 gives 180 ≤ 200, so all 80 are paid and column 1
	/// plays. Current 150 and plan 80 pays 50 up to the limit and plays column 2. Current 200 or
	/// more pays nothing and plays column 3.
	/// </summary>
	private IEnumerator PlayUiAnimation()
	{
		int Level = AppFacade.Instance.GetDataManager().PiggyBankData.Level;
		//左面板条纹动画：显示limit，achieved
		int limitCoin = _item.piggybanklimitcoins;

		int flowers = AppFacade.Instance.GetDataManager().PiggyBankData.FlowerScore;
		string skeletonAnimation = string.Empty;

		//1、achieved不满的情况	
		if (_currentCoins + _planRewardCoins <= limitCoin)
		{
			_finallyRewardedCoins = _planRewardCoins;
			skeletonAnimation = _skeletonAnimationArray[Level, 1];
		}
		else if (_currentCoins < limitCoin && _currentCoins + _planRewardCoins > limitCoin)
		{
			//2、achieved首次比limit大
			_finallyRewardedCoins = limitCoin - _currentCoins;
			skeletonAnimation = _skeletonAnimationArray[Level, 2];
		}
		else if (_currentCoins >= limitCoin)
		{
			//3、achieved比limit大 
			skeletonAnimation = _skeletonAnimationArray[Level, 3];
		}


		// Uses >= so exactly reaching the limit counts (150 + 50 = 200), even though that case
		// took the first branch.
		if (_currentCoins < limitCoin && _currentCoins + _planRewardCoins >= limitCoin)
		{
			_bFirstCollectFull = true;
		}

		// Credited before the animations, so killing or skipping them later does not lose the
		// coins.
		AppFacade.Instance.GetDataManager().PiggyBankData.CurrencyBalance = AppFacade.Instance.GetDataManager().PiggyBankData.CurrencyBalance + _finallyRewardedCoins;

		MaskButton.interactable = true;
		// Counts the shown flowers down to 0 over 1 s after 0.5 s; FlowerScore itself is not
		// changed here.
		Tweener t1 = DOTween.To(() => flowers, x => flowers = x, 0, 1f).SetDelay(0.5f).OnUpdate(() =>
		   {
			   TextFlowers.text = string.Format("{0}", flowers);
		   });
		_listTweener.Add(t1);

		AddCoinsTrans.DOScale(1.2f, 0.2f).SetDelay(0.3f);
		TextAddCoins.DOColor(new Color(0.61f, 0.992f, 0.027f, 1f), 0.2f).SetDelay(0.3f);

		// Counts up to _planRewardCoins rather than the credited amount. If this tween is killed
		// before completing, RubyFlyCoroutine never starts.
		Tweener t2 = DOTween.To(() => _rewardCoins, x => _rewardCoins = x, _planRewardCoins, 1f).SetDelay(0.5f).OnStart(() =>
		{
			Sound.instance.Play(Sound.Others.PIGGY_BREAK);
		}).OnUpdate(() =>
		{
			//数值增长变化
			TextAddCoins.text = string.Format("{0}", _rewardCoins);
		}).OnComplete(() =>
		{
			AddCoinsTrans.DOScale(1f, 0.3f);
			TextAddCoins.DOColor(new Color(1, 1, 1, 1), 0.2f);
			StartCoroutine(RubyFlyCoroutine());

		});
		_listTweener.Add(t2);

		// The arrow trigger fires at 0.33 s and the chest animation at 1.53 s after the tweens
		// start.
		yield return new WaitForSeconds(0.33f);
		anim.SetTrigger("showArrow");


		yield return new WaitForSeconds(1.2f);

		SkeletonGraphic.AnimationState.SetAnimation(0, skeletonAnimation, false);
	}

	private void RefreshUi()
	{
		MaskButton.interactable = false;

		if (_bFirstRefreshUi)
		{
			return;
		}
		_bFirstRefreshUi = true;

		//处理下一个gradient或者 关闭弹框
		int adjustCoini = _item.piggybankadjustcoins;
		int limitCoin = _item.piggybanklimitcoins;
		int nextInterval = _item.piggybankinterval;
        int currBailRound = AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel;
		int currRound = AppFacade.Instance.GetDataManager().PiggyBankData.AccountLevel;
		// Empty and Little close. The full states open the shop dialog when this payout first
		// filled the bank, or when at least piggybankinterval levels have passed since
		// AccountLevel; interval 5, AccountLevel 10 and unlockAbsLevel 15 gives 5 ≥ 5, so it
		// shows.
		switch (AppFacade.Instance.GetDataManager().PiggyBankData.GetCurrentState(adjustCoini, limitCoin))
		{
			case PiggyBankData.State.Empty:
			case PiggyBankData.State.Little:
				EventDispatcher.TriggerEvent(GlobalEvents.PiggyBankFinish);
				base.CloseDialog();
				break;
			case PiggyBankData.State.AboveLimit:
			case PiggyBankData.State.Full:
				if (_bFirstCollectFull || (currBailRound-currRound) >= nextInterval)
				{
					//满了弹框
					UiManager.Instance.ShowDialog(DialogType.ShopPiggyBankDialog, DialogShow.REPLACE_CURRENT, null);
					// Records the level at which the shop was offered, which restarts the interval
					// count.
					AppFacade.Instance.GetDataManager().PiggyBankData.AccountLevel = currBailRound;
				}
				else
				{
					EventDispatcher.TriggerEvent(GlobalEvents.PiggyBankFinish);
					base.CloseDialog();
				}
				break;

		}
	}

	/// <summary>
	/// Stops every coroutine of this component, including PlayDlay. If called before
	/// PlayUiAnimation runs, nothing is credited.
	/// </summary>
	public void OnSkipAnimation()
	{
		//杀掉tweener
		for (int i = 0; i < _listTweener.Count; i++)
		{
			if (_listTweener[i] != null)
			{
				_listTweener[i].Kill();
			}
		}
		_listTweener.Clear();
		//杀掉协程
		this.StopAllCoroutines();

		//销毁漂过来的红宝石
		for (int i = 0; i < ListRuby.Count; i++)
		{
			Destroy(ListRuby[i]);
		}
		//刷新Ui
		RefreshUi();
	}

	public override void StartLoading()
	{
		//create loading
		if (loadingObj != null)
		{
			loadingObj.SetActive(true);
		}
	}

	public override void StopLoading()
	{
		//关闭loading
		if (loadingObj != null)
		{
			loadingObj.SetActive(false);
		}
	}


	/// <summary>
	/// An empty override, so the base Update logic does not run for this dialog.
	/// </summary>
	protected override void Update()
	{

	}
}
