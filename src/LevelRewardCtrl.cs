/*
 * Drives the gift-box progress bar on the win dialog for level-count rewards. Init, given the
 * WinDialog, resets the bar and only shows it when the player just played their furthest unlocked
 * level and a reward target exists; the bar starts one level behind. UpdateState then animates the
 * bar to the new progress, sets the levels-left text and records whether the box opens; when the
 * target is reached, PlayAni completes the reward task and has the dialog show the gift. Init must
 * run before UpdateState, since it sets maxPassedLevel and rewardData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EventUtil;
using DG.Tweening;

public class LevelRewardCtrl : MonoBehaviour 
{

  	public Animator giftAni;
  	public Image progressBar;
  	public Text leftLevelText;
  	public Transform progressBarLight;

	/// <summary>
	/// Set by UpdateState only when no levels are left; IsWillShowBox reports it.
	/// </summary>
	private bool m_willOpenBox = false;

	/// <summary>
	/// The reward target; null keeps the controller hidden. getCurLevelRewardData writes this field
	/// as well as returning it.
	/// </summary>
	private LevelRewardData rewardData = null;

	/// <summary>
	/// The player's unlockAbsLevel read at Init, used as the count of levels passed.
	/// </summary>
	private int maxPassedLevel = 0;

	private WinDialog winDialog = null;

	void Start () 
	{
	}

	internal void Init(WinDialog winDlg)
	{
		winDialog = winDlg;
		int chapter = AppFacade.Instance.GetDataManager().LevelData.currentChapter;
        int unlockChapter = AppFacade.Instance.GetDataManager().LevelData.unlockChapter;
        int level = AppFacade.Instance.GetDataManager().LevelData.currentLevel;
        int unlockLevel = AppFacade.Instance.GetDataManager().LevelData.unlockLevel;
        maxPassedLevel = AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel;
		progressBar.fillAmount = 0;
		rewardData = null;
		// The bar, the light, the reward and the whole object are reset first, so any early exit
		// leaves the controller hidden.
		progressBarLight.DORotate(Vector3.zero, 0.01f);
		progressBarLight.gameObject.SetActive(false);
		gameObject.SetActive(false);
		// Shown only when the level just played is the furthest unlocked one in both level and
		// chapter, and the saved reward data is valid.
		if (level == unlockLevel && chapter == unlockChapter
		 && AppFacade.Instance.GetDataManager().PlayerData.LevelRewardDataValid)
		{
			rewardData = getCurLevelRewardData();
			if (rewardData != null)
			{
				gameObject.SetActive(true);
				int lastLevel = AppFacade.Instance.GetDataManager().PlayerData.LastLevelRewardLevel;
				// gapLevel counts the levels from the last claimed reward to the target, and
				// currGapLevel the levels passed since. E.g. last 10, target 15, passed 13 gives
				// gap 5, current 3 and a starting fill of (3-1)/5 = 0.4, one level behind, for
				// UpdateState to animate.
				int gapLevel = rewardData.level - lastLevel;
				int currGapLevel = maxPassedLevel - lastLevel;
				if (currGapLevel > 0)
				{
					progressBar.fillAmount = (currGapLevel - 1f) / gapLevel;
					progressBarLight.gameObject.SetActive(true);
					// The light turns clockwise by the same fraction of a full turn so it sits at
					// the bar's end; a fill of 0.4 gives -144 degrees.
					progressBarLight.DORotate(new Vector3(0, 0, -360* progressBar.fillAmount), 0.01f);
				}
			}
		}
	}


	LevelRewardData getCurLevelRewardData()
	{
		rewardData = AppFacade.Instance.GetDataManager().PlayerData.LevelRewardData;
		// A stored target already passed is replaced by the pass-level table's reward for
		// maxPassedLevel, or by null if that table isn't loaded; a target at or above
		// maxPassedLevel is kept.
		if (rewardData != null && rewardData.level < maxPassedLevel)
		{
			var passLevelRewardData = AppFacade.Instance.GetDataManager().PasslevelRewardData;
			if (passLevelRewardData != null)
			{
				rewardData = passLevelRewardData.GetRewardData(maxPassedLevel);
			}
			else
			{
				rewardData = null;
			}
		}
		return rewardData;
	}


	void Update () 
	{
	}

	public bool UpdateState()
	{
		// Reset on every call, so only a call that finds zero levels left reports a box.
		m_willOpenBox = false;
		if (rewardData != null)
		{
			int lastLevel = AppFacade.Instance.GetDataManager().PlayerData.LastLevelRewardLevel;
			int gapLevel = rewardData.level - lastLevel;
			int currGapLevel = maxPassedLevel - lastLevel;
			StartCoroutine(PlayAni(currGapLevel, gapLevel));
			// E.g. gap 5 and current 3 leave 2 and pick the Gift2 text with the count; 1 picks the
			// Gift1 text, and 0 picks the Gift3 text and marks the box to open.
			int leftLevel = gapLevel - currGapLevel;
			if (leftLevel == 0)
			{
				leftLevelText.text = Language.Get("WinUI_Get_Gift3");
				m_willOpenBox = true;
			}
			else if (leftLevel == 1)
			{
				leftLevelText.text = string.Format(Language.Get("WinUI_Get_Gift1"), leftLevel);
			}
			else
			{
				leftLevelText.text = string.Format(Language.Get("WinUI_Get_Gift2"), leftLevel);
			}
			// True means the bar is shown and animating; false hides the controller because Init
			// found no reward.
			return true;
		}
		gameObject.SetActive(false);
		return false;
	}

	IEnumerator PlayAni(int cur, int total)
	{
		
		// The fill and the light both take 0.5 s to reach cur/total, and the 0.6 s wait lets them
		// finish before the target check.
		yield return new WaitForSeconds(0.2f);
		progressBarLight.DORotate(new Vector3(0, 0, -360f * cur / total), 0.5f);
		progressBar.DOFillAmount(1f * cur / total, 0.5f);
		yield return new WaitForSeconds(0.6f);

		// The task is completed and the gift shown only when the passed level equals the target
		// exactly; the 0.6 s after the finish trigger passes before the dialog shows the content.
		if (maxPassedLevel == rewardData.level)
		{
			AppFacade.Instance.GetLevelRewardManager().CompleteCurrentRewardTask();
			if (giftAni != null)
			{
				giftAni.SetTrigger("finish");
			}
			yield return new WaitForSeconds(0.6f);
			winDialog.ShowGiftContent(rewardData);
			Sound.instance.Play(Sound.Others.greenBoxUnlocked);
		}
	}

	internal bool IsWillShowBox()
	{
		return m_willOpenBox;
	}
}
