/*
 * Holds tunable animation timings and curves as a Unity asset made from the Create menu.
 * BonuswordComponent reads newfindBonusWordFlyTime and newfindBonusWordCurve through
 * PlayMaster.instance.ArtParam to tween a collected bonus word to its icon.
 */
using UnityEngine;

[CreateAssetMenu]
public class ArtParam : ScriptableObject
{
	[Header("被动cell移动时间")]
	public float passiveCellMoveTime;
	[Header("主动cell移动时间")]
	public float activeCellMoveTime;
	[Header("被动cell移动曲线")]
	public AnimationCurve cellMoveCurve;

	[Space(10)]
	[Header("奖励词飞行时间")]

	public float newfindBonusWordFlyTime;
	[Header("奖励词飞行速度曲线")]
	public AnimationCurve newfindBonusWordCurve;

	[Header("关卡格子出现间隔时间")]
	public float LevelCellAppearIntervalTime;

	[Header("正确格子粒子出现间隔")]
	public float CellCorrectEffectIntervalTime;

	[Header("NormalHint飞行时间")]
	public float NormalHintFlyTime;
	[Header("跳跃交换Scale曲线")]
	public AnimationCurve JumpSwitchScaleCurve;

	[Header("放大镜延迟参数")]
	public float ScanerDelay;
	[Header("放大镜间隔")]
	public float ScanerInterval;
	[Header("放大镜放大时间")]
	public float ScanerScaleTime;
	[Header("放大镜放大Scale曲线")]
	public AnimationCurve HintScanerScaleCurve;
	[Header("放大镜系数")]
	public float ScanerScaleRatio;
	[Header("放大镜偏移")]
	public float ScanerScaleOffset;

	[Header("区域Hint提示延迟")]
	public float areaHintDelayTime;
}
