/*
 * Gathers guide-related string constants in regions for effect positions, level guides, item
 * guides, events and purchase-unlock loads; each value spells the same text as its name.
 */
using UnityEngine;

	public class UserGuidConst
	{
		#region 特效升级position标记
		/// <summary>
		/// Effect position keys: four numbered hint keys, then keys for the light bulb, more
		/// groups, the swipe steps and the fixed letter.
		/// </summary>
		public const string Hint1PositionKey = "hint1";
		public const string Hint2PositionKey = "hint2";
		public const string Hint3PositionKey = "hint3";
		public const string Hint4PositionKey = "hint4";
		public const string LightBulbPositioKey = "lightBulb";
		public const string MoreGroupsPositionKey = "moreGroups";
		public const string SwipeOneStepCompletePositionKey = "swipeOneStepComplete";
		public const string SwipeTwoStepCompletePositionKey = "swipeTwoStepComplete";
		public const string SwipeTwoStepStepTwoPositionKey = "swipeTwoStepStepTwo";
		public const string FixedLetterPositionKey = "fixedLetter";
		#endregion

		#region 关卡UserGuidKey
		/// <summary>
		/// Level guide keys; being constants, they can serve as switch cases and attribute
		/// arguments.
		/// </summary>
		public const string teach_loadlevel1 = "teach_loadlevel1"; //进入第一关触发UserGuide的教学
		public const string teach_level1_spell1 = "teach_level1_spell1"; //第一关滑动第一个词的UserGuide教学
		public const string teach_level1pass_popup = "teach_level1pass_popup"; //第一关关卡信息Popup的UserGuide教学

		public const string teach_loadlevel2 = "teach_loadlevel2"; //进入第二关触发UserGuide的教学
		public const string teach_level2_spell1 = "teach_level2_spell1"; //第二关滑动第一个词的UserGuide教学
		public const string teach_level2_spell2 = "teach_level2_spell2"; //第二关滑动第二个词的UserGuide教学
		public const string teach_level2_2_btn = "teach_level2_2_btn"; //第二关连2短词的UserGuide教学
		public const string teach_level2pass_popup = "teach_level2pass_popup";
		#endregion

		#region 道具UserGuidKey
		/// <summary>
		/// Item guide keys, one per hint item, plus a choose step for the finger and word hints.
		/// </summary>
		public const string teach_normalhint_use = "teach_normalhint_use"; //使用灯泡道具UserGuide教学
		public const string teach_fingerhint_use = "teach_fingerhint_use"; //使用箭头箭头导航UserGuide教学
		public const string teach_fingerhint_choose = "teach_fingerhint_choose"; //使用箭头给词排序UserGuide教学
		public const string teach_wordhint_use = "teach_wordhint_use"; //使用显示字母道具UserGuide教学
		public const string teach_wordhint_choose = "teach_wordhint_choose"; //选择字母UserGuide教学
		public const string teach_superhint_use = "teach_superhint_use"; //使用放大镜道具UserGuide教学

		public const string teach_shop = "teach_shop"; //显示道具武力不足UserGuide教学

		/// <summary>
		/// The bonus guide keys and the group-hint and right-word keys share this item region.
		/// </summary>
		public const string teach_bonus_first = "teach_bonus_first"; //第一次获得奖励词教学
		public const string teach_bonus_full_first = "teach_bonus_full_first"; //已经获得3个提示，又收集到bonus词汇教学
		public const string teach_group_hint = "teach_group_hint"; // 填满的时候组提示的教学
		public const string teach_right_word = "teach_right_word";

		public const string teach_level2_switch = "teach_level2_switch"; // 交换顺序的教学
		#endregion
		#region EventKey
		/// <summary>
		/// Event name keys; the purchase-unlock region is nested inside this one, so collapsing
		/// EventKey also hides it.
		/// </summary>
		public const string EventLoadLevel = "EventLoadLevel";
		public const string EventLinkAWord = "EventLinkAWord";
		public const string EventPassLevelPop = "EventPassLevelPop";
		public const string EventIknow = "EventIknow";
		#region 内购教学加载
		/// <summary>
		/// Four numbered purchase-unlock keys, then two guidance keys whose text keeps the
		/// Noviceguidance_FiexedLetter spelling exactly.
		/// </summary>
		public const string PurchaseUnlockH1 = "PurchaseUnlockH1";
		public const string PurchaseUnlockH2 = "PurchaseUnlockH2";
		public const string PurchaseUnlockH3 = "PurchaseUnlockH3";
		public const string PurchaseUnlockH4 = "PurchaseUnlockH4";
		public const string Noviceguidance_FiexedLetter = "Noviceguidance_FiexedLetter";
		public const string Noviceguidance_GroupHintGuidance = "Noviceguidance_GroupHintGuidance";
		#endregion
		#endregion

	}
