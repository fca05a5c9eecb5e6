using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using DG.Tweening;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

/// <summary>
/// 优化进度条组件
/// </summary>
public class CircleProgressBar : MonoBehaviour
{
	/// <summary>
	/// 进度部分
	/// </summary>
	[SerializeField]
	private Image circleImage;
	/// <summary>
	/// 额外特效资源
	/// </summary>
	[SerializeField]
	private GameObject effectGameObject;

	/// <summary>
	/// 特效路径
	/// </summary>
	public List<Vector2> effectPath;

	/// <summary>
	/// 最开始填充百分比
	/// </summary>
	const float startFillAmount = 0.0f;
	/// <summary>
	/// 最后的填充百分比
	/// </summary>
	const float endFillAmount = 1.0f;

	private int currentNum;
	private int MaxNum;

	/// <summary>
	/// 进度的动画变化
	/// </summary>
	public AnimationCurve ProgressBarCurve;
	/// <summary>
	/// 持续进度条时间
	/// </summary>
	public float duration = 5.0f;

	/// <summary>
	/// 为动画状态
	/// </summary>
	private bool isMoving = false;
	/// <summary>
	/// 进度队列
	/// </summary>
	private Queue<int> energyQueue = new Queue<int>();

	/// <summary>
	/// 完成的动作
	/// </summary>
	private Action progressFinished;

	/// <summary>
	/// 添加动作
	/// </summary>
	/// <param name="finish"></param>
	public void AddFinishAction(Action finish)
	{
		progressFinished += finish;
	}

	/// <summary>
	/// 移除动作
	/// </summary>
	/// <param name="finish"></param>
	public void RemoveFinishAction(Action finish)
	{
		progressFinished -= finish;
	}

	/// <summary>
	/// 初始化
	/// </summary>
	/// <param name="currentNum"></param>
	/// <param name="MaxNum"></param>
	public void Init(int currentNum, int MaxNum)
	{
		this.currentNum = currentNum;
		this.MaxNum = MaxNum;
		circleImage.fillAmount = SubFillAmount();

		BetaLog.Log.InfoFormat("<color=#008000ff>{0}: 当前所需值：{1}:次数：{2}</color>", "Bonus_ProgressBar", MaxNum, AppFacade.Instance.GetDataManager().bonusData.Times);
	}

	/// <summary>
	/// 当前进度与进度的差值即可得出进度条做进度条的总值
	/// </summary>
	/// <returns></returns>
	public int GetD_value()
	{
		return MaxNum - currentNum;
	}

	/// <summary>
	/// 添加进度
	/// </summary>
	/// <param name="energyNum"></param>
	public void AddEnergy(int energyNum)
	{
		energyQueue.Enqueue(energyNum);
		DoProgressMove_sub();
	}


	/// <summary>
	/// 用于计算进度条百分比
	/// </summary>
	/// <returns></returns>
	private float SubFillAmount()
	{
		if (!AppFacade.Instance.GetDataManager().bonusData.BeLightNumMax())
		{
			// 最大灯泡数的时候使用百分百的填充
			return 1.0f;
		}

		return currentNum / (MaxNum / 1.0f);
	}

	/// <summary>
	/// 重置进度条
	/// </summary>
	public void ResetProgressBar()
	{
		circleImage.fillAmount = 0;
	}


	/// <summary>
	/// 填充物体运动
	/// </summary>
	void DoProgressMove_sub()
	{
		if (isMoving)
		{
			return;
		}

		if (energyQueue.Count > 0)
		{
			isMoving = true;
			int energy = energyQueue.Dequeue();
			// 大于最大值，说明不是显示
			if (energy > GetD_value())
			{
				energyQueue.Enqueue(energy - GetD_value());
				energy = GetD_value();
			}

			// 先进行自动累加
			currentNum += energy;

			// 使用tween自动累加
			ProgressBarGrow(SubFillAmount());
		}
	}

	void ProgressBarGrow(float targetFillAmount)
	{
		SetEffectionState(true);

		float startfloat = circleImage.fillAmount;
		DOTween.To(() => startfloat, x => startfloat = x, targetFillAmount, duration).OnUpdate(() =>
		{
			circleImage.fillAmount = startfloat;
			// 如果特效不为null执行
			if (effectGameObject != null)
			{
				Sub_EffectPosition(circleImage.fillAmount);
			}
		}).OnComplete(() =>
		{
			circleImage.fillAmount = targetFillAmount;
			SetEffectionState(false);
			if (circleImage.fillAmount >= endFillAmount)
			{
				// 一个小关完成
				if (progressFinished != null)
				{
					progressFinished();
				}
				BetaLog.Log.Info("到头了");
			}
			isMoving = false;

			// 这里需要检测是否为空
			if (energyQueue.Count > 0)
			{
				DoProgressMove_sub();
			}
		}).SetEase(ProgressBarCurve);
	}
	/// <summary>
	/// 重置特效路径
	/// </summary>
	void Sub_EffectPosition(float currentAmount)
	{
	}

	/// <summary>
	/// 设置特效状态
	/// </summary>
	/// <param name="active"></param>
	void SetEffectionState(bool active)
	{
		if (effectGameObject != null)
		{
			effectGameObject.SetActive(active);
		}
	}

	public void ResetData(int currentNum, int MaxNum)
	{
		this.currentNum = 0;
		this.MaxNum = MaxNum;
		circleImage.fillAmount = SubFillAmount();
	}
}
