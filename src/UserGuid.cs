/*
 * Coordinates the novice guide panels. InitUserGuide resumes the current guide when the same type
 * is requested again. For any other type it closes the shown panel, records the new type and, as
 * that type requires, fades in the mask, blocks the main controls, activates the matching panel,
 * passes it data, breaks layouts and calls StartGuid. State shared across calls lives in
 * guideTypeStatus, guideGameObject, the showing flags, the skill modes held in UserGuideLogic and
 * the forbidden-cover count. ShowHideHand places or hides the pointing hand, and ReportData sends
 * one-time analytics events guarded by persisted flags.
 */
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;
using UnityEngine.UI;

public class UserGuid : MonoBehaviour {
	public enum GuideType{
		None = 0, //普通模式
		SwitchTwoLettersGuidance, //换两个字母上面引导
		FirstLevelStepTwoGuide,
		SwitchOnlyLettersGuidance, //换两个字母上面引导
		BuyCoinsRemoveAdGuidanc, //购买默认提示
		FillBonusGuidance, //填充BonusWord
		GetBonusWordGuidance, //获得BonusWord
		UseHintGuidance, //普通技能引导
		PickSpaceGuidance, //选择技能引导
		RevealsWordsGuidance, //透视技能引导
		LightningGuidance, //闪电技能引导
		FixedLetterGuidance, //siri技能引导
		GroupHintGuidance, // 集合技能

		Default //和None区分开用于比较
	}
	/// <summary>
	/// Starts at None, so an early InitUserGuide(None) only reaches ContinueUserGuide and changes
	/// nothing.
	/// </summary>
	GuideType guideTypeStatus = GuideType.None;

	public const int GuideFirstLevel = 0;
	public const int GuideShuffleAndHint = 2;
	public const int GuideRemoveAds = 3;
	public const int GuideChallengeWord = 4;
	public const int GuideBonus = 5;
	public const int GuideNewSubworld = 6;
	public const int GuideBonusBan = 7;

	public GameObject SwitchTwoLettersGuidance;//关卡1引导1：换两个字母
	public GameObject FirstLevelStepTwoGuide;//关卡1引导2：选中两个字母
	public GameObject SwitchOnlyLettersGuidance;//关卡2引导1：换两个字母
	public GameObject BuyCoinsRemoveAdGuidanc;//购买默认提示
	public GameObject FillBonusGuidance;//填充BonusWord
	public GameObject GetBonusWordGuidance;//获得BonusWord
	public GameObject UseHintGuidance;//普通技能引导
	public GameObject PickSpaceGuidance;//选择技能引导
	public GameObject RevealsWordsGuidance;//透视技能引导
	public GameObject LightningGuidance;//闪电技能引导
	public GameObject FixedLetterGuidance;//siri技能引导
	public GameObject GroupHintGuidance; //group技能
	public GameObject Hand;
 
	public Image maskImage;

	public ForbidenCtrlCover forbiddenImage;
	int ForBiddenImageEnableCount = 0; //强制引导禁用主界面按钮计数
	/// <summary>
	/// Each enabling call raises the count, and one disabling call undoes them all. For example,
	/// after two Enable calls the count is 2, so EnableForbiddenControl(false) calls Disable twice
	/// and resets the count to 0. With the count at 0 it calls nothing.
	/// </summary>
	public void EnableForbiddenControl(bool flag = true) {
		if (flag) {
			forbiddenImage.Enable();
			ForBiddenImageEnableCount++;
		} else {
			for (int i = 0; i < ForBiddenImageEnableCount; i++) {
				forbiddenImage.Disable();
			}
			ForBiddenImageEnableCount = 0;
		}
		
	}

	/// <summary>
	/// Target alpha for the mask fade in ShowMaskWithAni; with the default, the CanvasGroup goes
	/// from 0 to 0.6 over 0.3 seconds.
	/// </summary>
	public float endMaskAlpha = 0.6f;//遮罩的alpha值

	public PlayMaster _levelMaster;
	public SkillManager _skillManager;

	/// <summary>
	/// Holds the four skill guide modes. InitUserGuide sets one in each skill case and
	/// BeInUserGuideMode reads them. Closing a panel does not clear them; only StopUserGuideMode
	/// does.
	/// </summary>
	UserGuideLogic m_userGuideLogic = new UserGuideLogic();
	UserGuideLogic UserGuideLogic{
		get { return m_userGuideLogic; }
	}

	/// <summary>
	/// The panel currently shown, or null. InitUserGuide closes it through its NoviceGuide
	/// component before opening another, so each panel object assigned here needs one.
	/// </summary>
	GameObject guideGameObject; 	//引导弹板对象
	public Transform specificHintTrans;

	/// <summary>
	/// Counts EventLinkAWord reports on the second guided level. ReportData reads it before
	/// incrementing, so the first report sees 0 and the second sees 1.
	/// </summary>
	int linkWordCount;

	/// <summary>
	/// These four flags are set by the matching skill case of InitUserGuide. All four are cleared
	/// together when a later InitUserGuide call closes that panel.
	/// </summary>
	bool showingNormalHintGuide = false;
	public bool ShowingNormalHintGuide{
		get{ return showingNormalHintGuide; }
	}
	bool showingPickSpaceHint = false;
	public bool ShowingPickSpaceHint{
		get{ return showingPickSpaceHint; }
	}
	bool showingRevealContentHint = false;
	public bool ShowingRevealContentHint{
		get{ return showingRevealContentHint; }
	}
	bool showingSuperHint = false;
	public bool ShowingSuperHint{
		get{ return showingSuperHint; }
	}

	/// <summary>
	/// A null target starts a 0.5 second fade of the hand's CanvasGroup to 0 but deactivates the
	/// hand right away. A target only takes effect while the hand is hidden: the hand is then
	/// placed at the target's position and faded in. While the hand is visible a new target is
	/// ignored, so pass null first to move it.
	/// </summary>
	public void ShowHideHand(Transform transform=null){
		if (transform == null) {
			if (Hand.activeSelf) {
				ShortcutExtensions46.DOFade (Hand.GetComponent<CanvasGroup> (), 0, 0.5f).Play ();
				Hand.SetActive (false);
			}
			return;
		}
		if (!Hand.activeSelf) {
			Hand.SetActive (true);
			Hand.transform.position = transform.position;
			ShortcutExtensions46.DOFade (Hand.GetComponent<CanvasGroup> (), 1, 0.5f).Play ();
		}
	} 

	public void PauseUserGuide(){
		// Only the two guide types with a pausable panel react. The reference check confirms that
		// the shown panel is the one that type opened.
		switch (guideTypeStatus) {
		case GuideType.SwitchTwoLettersGuidance:
			if (guideGameObject == SwitchTwoLettersGuidance) {
				FirstLevelGuide guide = guideGameObject.GetComponent<FirstLevelGuide> ();
				guide.PauseGuide ();
			}
			break;
		case GuideType.GroupHintGuidance:
			if (guideGameObject == GroupHintGuidance) {
				GroupHintGuidance guide = guideGameObject.GetComponent<GroupHintGuidance> ();
				guide.PauseGuide ();
			}
			break;
		}
	}
	/// <summary>
	/// Reached only from InitUserGuide when the requested type equals the current one, so repeating
	/// a request resumes a paused guide instead of rebuilding it.
	/// </summary>
	private void ContinueUserGuide(){
		switch (guideTypeStatus) {
		case GuideType.SwitchTwoLettersGuidance:
			if (guideGameObject == SwitchTwoLettersGuidance) {
				FirstLevelGuide guide = guideGameObject.GetComponent<FirstLevelGuide> ();
				guide.ContinueGuide ();
			}
			break;
		case GuideType.GroupHintGuidance:
			if (guideGameObject == GroupHintGuidance) {
				GroupHintGuidance guide = guideGameObject.GetComponent<GroupHintGuidance> ();
				guide.ContinueGuide ();
			}
			break;
		}
	}

	/// <summary>
	/// True whenever guideTypeStatus is not None after the last InitUserGuide, and that includes
	/// the Default type.
	/// </summary>
	bool m_showingUserGuide;
	public bool ShowingUserGuide{
		get{ return m_showingUserGuide; }
	}
	public void InitUserGuide(GuideType type) {
		// Same type: resume and keep the current panel, flags and mask as they are.
		if (type == guideTypeStatus) {
			ContinueUserGuide ();
			return;
		}

		if (guideGameObject != null) {
			// The field is cleared before CloseBaseBoard runs, so it never points at a panel that
			// is being hidden. The showing flags reset here; the UserGuideLogic modes do not.
			GameObject guide = guideGameObject;
			guideGameObject = null;
			guide.GetComponent<NoviceGuide> ().CloseBaseBoard ();
			showingNormalHintGuide = false;
			showingPickSpaceHint = false;
			showingRevealContentHint = false;
			showingSuperHint = false;
		}
		// Cases whose hint lookup fails set the status back to None and break, so ShowingUserGuide
		// ends false.
		guideTypeStatus = type;
		List<Block> list = null;
		switch (guideTypeStatus) {
		case GuideType.None:
			// None releases every forbidden-cover enable and hides the mask.
			EnableForbiddenControl (false);
			maskImage.enabled = false;
			break;
		case GuideType.SwitchTwoLettersGuidance:
			// 区分引导提示
			int curLevel = PlayMaster.instance.classicGame.CurrentLevel;
			string toolname = string.Empty;
			// The tool name follows the current level. The one-step key is checked first, so it
			// wins if both unlock levels equal the current level.
			if (
				curLevel == PlayMaster.instance.classicGame.GetHintUnlocklevel ("swipeOneStepComplete")
			) {
				toolname = "swipeOneStepComplete";
			} else if (
				curLevel == PlayMaster.instance.classicGame.GetHintUnlocklevel ("swipeTwoStepComplete")
			) {
				toolname = "swipeTwoStepComplete";
			}
			// 说明目前没有可以用的提示
			if (!_levelMaster.classicGame.GetHint4PositionBlocks (out list, toolname)) {
				guideTypeStatus = GuideType.None;
				break;
			}
			// ShowMaskWithAni resets the mask's alpha to 0 and starts the fade; the Image is
			// enabled right after, in the same call.
			ShowMaskWithAni();
			maskImage.enabled = true;
			//初始化指定弹板需要信息
			guideGameObject = SwitchTwoLettersGuidance;
			guideGameObject.SetActive(true);
			FirstLevelGuide firstLevelGuide = guideGameObject.GetComponent<FirstLevelGuide>();
			firstLevelGuide.InitData(list);
			//弹板在操作前初始化block，因为有些不满足弹板条件操作不会进入
			GameArea area = _levelMaster.classicGame.GetFirstArea ();
			area.BreakLayout ();
			foreach (WordContent content in area.wordContentList) {
				content.BreakLayout ();
			}
			firstLevelGuide.StartGuid();
			break;
		case GuideType.FirstLevelStepTwoGuide:
			if (!_levelMaster.classicGame.GetHint4PositionBlocks (out list, "swipeTwoStepStepTwo")) {
				guideTypeStatus = GuideType.None;
				break;
			}
			ShowMaskWithAni();
			maskImage.enabled = true;
			//初始化指定弹板需要信息
			guideGameObject = FirstLevelStepTwoGuide;
			guideGameObject.SetActive(true);
			FirstLevelStepTwoGuide stepTwoGuide = guideGameObject.GetComponent<FirstLevelStepTwoGuide>();
			stepTwoGuide.InitData(list);
			//弹板在操作前初始化block，因为有些不满足弹板条件操作不会进入
			GameArea area4 = _levelMaster.classicGame.GetFirstArea ();
			area4.BreakLayout ();
			foreach (WordContent content in area4.wordContentList) {
				content.BreakLayout ();
			}
			stepTwoGuide.StartGuid();
			break;
		case GuideType.SwitchOnlyLettersGuidance:
			//初始化指定弹板需要信息
			ShowMaskWithAni();
			maskImage.enabled = true;
			// This type also blocks the main screen controls. The count rises by one, and a later
			// None request releases it along with any other enables.
			EnableForbiddenControl (true);
			guideGameObject = SwitchOnlyLettersGuidance;
			guideGameObject.SetActive(true);
			TwoAreaGuide twoAreaGuide = guideGameObject.GetComponent<TwoAreaGuide>();
			// TwoAreaGuide.StartGuid reads the area list, so InitData must come first; with two or
			// more areas, the second one is lifted.
			twoAreaGuide.InitData(_levelMaster.classicGame.gameAreaList);
			//弹板在操作前初始化level的grid，因为有些不满足弹板条件操作不会进入
			_levelMaster.classicGame.BreakLayout();
			//开始执行引导部分
			twoAreaGuide.StartGuid();
			break;
		case GuideType.BuyCoinsRemoveAdGuidanc:
			//初始化指定弹板需要信息
			ShowMaskWithAni();
			maskImage.enabled = true;
			guideGameObject = BuyCoinsRemoveAdGuidanc;
			guideGameObject.SetActive(true);
			BuyCoinsRemoveAdGuidance buyCoinsRemoveAdGuide = guideGameObject.GetComponent<BuyCoinsRemoveAdGuidance>();
			//弹板在操作前初始化level的grid，因为有些不满足弹板条件操作不会进入
			_levelMaster.classicGame.BreakLayout();
			//开始执行引导部分
			buyCoinsRemoveAdGuide.StartGuid();
			break;
		case GuideType.FillBonusGuidance:
			// 这两个总会一起调用，也可以直接判定0区域来做
			maskImage.enabled = true;
			EnableForbiddenControl (true);

			guideGameObject = this.FillBonusGuidance;
			guideGameObject.SetActive(true);
			FillBonusGuidance fillBonusGuide = guideGameObject.GetComponent<FillBonusGuidance>();
			//弹板在操作前初始化level的grid，因为有些不满足弹板条件操作不会进入
			_levelMaster.classicGame.BreakLayout();
			//开始执行引导部分
			fillBonusGuide.StartGuid();
			break;
		case GuideType.GetBonusWordGuidance:
			// 这两个总会一起调用，也可以直接判定0区域来做
			// 不应该在这里统一的给定了，要每个区分开，否则不同的mask背景色区分不开
			maskImage.enabled = true;
			EnableForbiddenControl (true);

			guideGameObject = this.GetBonusWordGuidance;
			guideGameObject.SetActive(true);
			GetBonusWordGuidance getBonusWordGuide = guideGameObject.GetComponent<GetBonusWordGuidance>();
			//弹板在操作前初始化level的grid，因为有些不满足弹板条件操作不会进入
			_levelMaster.classicGame.BreakLayout();
			//开始执行引导部分
			getBonusWordGuide.StartGuid();
			break;
		case GuideType.UseHintGuidance:
			// 提示背景黑色
			showingNormalHintGuide = true;
			// 开启技能祖游戏逻辑
			m_userGuideLogic.InNormalHintGuideMode = true;

			ShowMaskWithAni();
			maskImage.enabled = true;
			//初始化指定弹板需要信息
			guideGameObject = this.UseHintGuidance;
			// The panel is activated before StartGuid because UseHintGuidance.StartGuid calls
			// StartCoroutine, which Unity does not allow on an inactive GameObject. The same holds
			// for the next three skill cases.
			guideGameObject.SetActive(true);
			UseHintGuidance useHintGuide = guideGameObject.GetComponent<UseHintGuidance>();
			//弹板在操作前初始化level的grid，因为有些不满足弹板条件操作不会进入
			_levelMaster.classicGame.BreakLayout();
			//开始执行引导部分
			useHintGuide.StartGuid();
			break;
		case GuideType.PickSpaceGuidance:
			// 提示背景黑色
			showingPickSpaceHint = true;
			// 开启技能祖游戏逻辑
			m_userGuideLogic.InFingerHintGuideMode = true;

			ShowMaskWithAni();
			maskImage.enabled = true;
			//初始化指定弹板需要信息
			guideGameObject = this.PickSpaceGuidance;
			guideGameObject.SetActive(true);
			PickSpaceGuidance pickSpaceGuide = guideGameObject.GetComponent<PickSpaceGuidance>();
			//弹板在操作前初始化level的grid，因为有些不满足弹板条件操作不会进入
			_levelMaster.classicGame.BreakLayout();
			//开始执行引导部分
			pickSpaceGuide.StartGuid();
			break;
		case GuideType.RevealsWordsGuidance:
			// 提示背景黑色
			showingRevealContentHint = true;
			m_userGuideLogic.InWordHintGuideMode = true;

			ShowMaskWithAni();
			maskImage.enabled = true;
			//初始化指定弹板需要信息
			guideGameObject = this.RevealsWordsGuidance;
			guideGameObject.SetActive(true);
			RevealsWordsGuidance revealsWordsGuide = guideGameObject.GetComponent<RevealsWordsGuidance>();
			//弹板在操作前初始化level的grid，因为有些不满足弹板条件操作不会进入
			_levelMaster.classicGame.BreakLayout();
			//开始执行引导部分
			revealsWordsGuide.StartGuid();
			break;
		case GuideType.LightningGuidance:
			// 提示背景黑色
			showingSuperHint = true;
			m_userGuideLogic.InSuperHintGuideMode = true;

			ShowMaskWithAni();
			maskImage.enabled = true;
			//初始化指定弹板需要信息
			guideGameObject = this.LightningGuidance;
			guideGameObject.SetActive(true);
			LightningGuidance lightningGuide = guideGameObject.GetComponent<LightningGuidance>();
			//弹板在操作前初始化level的grid，因为有些不满足弹板条件操作不会进入
			_levelMaster.classicGame.BreakLayout();
			//开始执行引导部分
			lightningGuide.StartGuid();
			break;
		case GuideType.FixedLetterGuidance:
			ShowMaskWithAni();
			maskImage.enabled = true;

			//初始化指定弹板需要信息
			guideGameObject = FixedLetterGuidance;
			guideGameObject.SetActive(true);
			FixedLettersGuidance fixedLettersGuide = guideGameObject.GetComponent<FixedLettersGuidance>();
			// The fixed-letter panel receives the blocks of every unfinished content in the level,
			// while only the first area's layouts are broken below.
			fixedLettersGuide.InitData(_levelMaster.classicGame.GetAllUnFinishContentsBlocks ());
			//弹板在操作前初始化block，因为有些不满足弹板条件操作不会进入
			GameArea area3 = _levelMaster.classicGame.GetFirstArea ();
			area3.BreakLayout ();
			foreach (WordContent content in area3.wordContentList) {
				content.BreakLayout ();
			}
			//开始执行引导部分
			fixedLettersGuide.StartGuid();
			break;
		case GuideType.GroupHintGuidance:
			// The group hint guide needs hint blocks for the lightBulb key; without them the type
			// falls back to None.
			if (!_levelMaster.classicGame.GetHint4PositionBlocks (out list, "lightBulb")) {
				guideTypeStatus = GuideType.None;
				break;
			}
			ShowMaskWithAni();
			maskImage.enabled = true;
			EnableForbiddenControl (true);
			//初始化指定弹板需要信息
			guideGameObject = GroupHintGuidance;
			guideGameObject.SetActive(true);
			GroupHintGuidance groupHintGuide = guideGameObject.GetComponent<GroupHintGuidance>();
			GameArea area5 = _levelMaster.classicGame.GetFirstArea ();
			// The panel also gets the first area's hintBulb, and that same area has its layouts
			// broken next.
			groupHintGuide.InitData(list, area5.hintBulb);
			//弹板在操作前初始化block，因为有些不满足弹板条件操作不会进入
			area5.BreakLayout ();
			foreach (WordContent content in area5.wordContentList) {
				content.BreakLayout ();
			}
			//开始执行引导部分
			groupHintGuide.StartGuid();
			break;
		default:
			// Any type without its own case, such as Default, only releases the forbidden cover.
			// The status stays that type, so ShowingUserGuide turns true.
			EnableForbiddenControl (false);
			break;
		}
		if (guideTypeStatus != GuideType.None) {
			m_showingUserGuide = true;
		} else {
			m_showingUserGuide = false;
		}
	}
		
	void ShowMaskWithAni() {
		// Alpha is reset to 0 first, so each call restarts the fade from transparent. Both calls
		// need a CanvasGroup on the mask's GameObject.
		maskImage.gameObject.GetComponent<CanvasGroup> ().alpha = 0.0f;
		ShortcutExtensions46.DOFade (maskImage.gameObject.GetComponent<CanvasGroup> (), endMaskAlpha, 0.3f).Play ();
	}

	/// <summary>
	///指定引导关卡上报
	/// </summary>
	public void ReportData(string eventType=""){
		// The level branch is chosen by comparing the current level with the unlock levels of
		// swipeOneStepComplete, swipeTwoStepComplete and fixedLetter, in that order; only the
		// first match runs. Each event is sent once: its persisted UserGuideData flag is checked,
		// then set after sending.
		if (PlayMaster.instance.classicGame.CurrentLevel == PlayMaster.instance.classicGame.GetHintUnlocklevel ("swipeOneStepComplete")) {
			//引导关卡一加载完成
			if (eventType.Equals ("EventLoadLevel")) {
				if (!AppFacade.Instance.GetDataManager ().UserGuideData.Teach_loadlevel1) {
					ReportDataManager.UserGuideReportEvent ("teach_loadlevel1");
					AppFacade.Instance.GetDataManager ().UserGuideData.Teach_loadlevel1 = true;
				}
			} else if (eventType.Equals ("EventLinkAWord")) {//引导关卡一完成
				if (!AppFacade.Instance.GetDataManager ().UserGuideData.Teach_level1_spell1) {
					ReportDataManager.UserGuideReportEvent ("teach_level1_spell1");
					AppFacade.Instance.GetDataManager ().UserGuideData.Teach_level1_spell1 = true;
				}
			} else if (eventType.Equals ("EventPassLevelPop")) {//引导关卡一完成结算弹出
				if (!AppFacade.Instance.GetDataManager ().UserGuideData.Teach_level1pass_popup) {
					ReportDataManager.UserGuideReportEvent ("teach_level1pass_popup");
					AppFacade.Instance.GetDataManager ().UserGuideData.Teach_level1pass_popup = true;
				}
			}
		}else if(PlayMaster.instance.classicGame.CurrentLevel == PlayMaster.instance.classicGame.GetHintUnlocklevel ("swipeTwoStepComplete")){
			//引导关卡二加载完成
			if (eventType.Equals ("EventLoadLevel")) {
				if (!AppFacade.Instance.GetDataManager ().UserGuideData.Teach_loadlevel2) {
					ReportDataManager.UserGuideReportEvent ("teach_loadlevel2");
					AppFacade.Instance.GetDataManager ().UserGuideData.Teach_loadlevel2 = true;
				}
			} else if (eventType.Equals ("EventLinkAWord")) { //点亮1个区域3个单词
				// Example: the first link report on this level sees 0 and sends spell1. The second
				// sees 1 and sends spell2. Later reports send nothing but still raise the count.
				if (linkWordCount == 0) {
					if (!AppFacade.Instance.GetDataManager ().UserGuideData.Teach_level2_spell1) {
						ReportDataManager.UserGuideReportEvent ("teach_level2_spell1");
						AppFacade.Instance.GetDataManager ().UserGuideData.Teach_level2_spell1 = true;
					}
				} else if (linkWordCount == 1) {
					if (!AppFacade.Instance.GetDataManager ().UserGuideData.Teach_level2_spell2) {
						ReportDataManager.UserGuideReportEvent ("teach_level2_spell2");
						AppFacade.Instance.GetDataManager ().UserGuideData.Teach_level2_spell2 = true;
					}
					// The switch event goes out only if neither it nor the 2_btn event, recorded
					// on EventIknow, has been recorded yet.
					if (!AppFacade.Instance.GetDataManager ().UserGuideData.Teach_level2_2_btn && !AppFacade.Instance.GetDataManager ().UserGuideData.Teach_level2_switch) {
						ReportDataManager.UserGuideReportEvent ("teach_level2_switch");
						AppFacade.Instance.GetDataManager ().UserGuideData.Teach_level2_switch = true;
					}
				}
				linkWordCount++;
			} else if (eventType.Equals ("EventPassLevelPop")) {//引导关卡二完成结算弹出
				if (!AppFacade.Instance.GetDataManager ().UserGuideData.Teach_level2pass_popup) {
					ReportDataManager.UserGuideReportEvent ("teach_level2pass_popup");
					AppFacade.Instance.GetDataManager ().UserGuideData.Teach_level2pass_popup = true;
				}
			} else if (eventType.Equals ("EventIknow")) { //如果只完成2区域，并且引导没有点击过以下，那么需要补上
				if (!AppFacade.Instance.GetDataManager ().UserGuideData.Teach_level2_2_btn) {
					ReportDataManager.UserGuideReportEvent ("teach_level2_2_btn");
					AppFacade.Instance.GetDataManager ().UserGuideData.Teach_level2_2_btn = true;
				}
			}
		}
		else if(PlayMaster.instance.classicGame.CurrentLevel == PlayMaster.instance.classicGame.GetHintUnlocklevel ("fixedLetter")){
			if (eventType.Equals ("EventIknow")) {
				if (!AppFacade.Instance.GetDataManager ().UserGuideData.Teach_right_word) {
					ReportDataManager.UserGuideReportEvent ("teach_right_word");
					AppFacade.Instance.GetDataManager ().UserGuideData.Teach_right_word = true;
				}
			}
		}
		//技能使用引导
		if (eventType.Equals("teach_normalhint_use")) {
			// This chain runs after the level branches, whatever the level is, and matches the
			// event string against each name. An eventType that matches none of these names sends
			// nothing here.
			if (!AppFacade.Instance.GetDataManager ().UserGuideData.Teach_normalhint_use) {
				ReportDataManager.UserGuideReportEvent ("teach_normalhint_use");
				AppFacade.Instance.GetDataManager ().UserGuideData.Teach_normalhint_use = true;
			}
		}else if (eventType.Equals("teach_fingerhint_use")) {
			if (!AppFacade.Instance.GetDataManager ().UserGuideData.Teach_fingerhint_use) {
				ReportDataManager.UserGuideReportEvent ("teach_fingerhint_use");
				AppFacade.Instance.GetDataManager ().UserGuideData.Teach_fingerhint_use = true;
			}
		}else if (eventType.Equals("teach_fingerhint_choose")) {
			if (!AppFacade.Instance.GetDataManager ().UserGuideData.Teach_fingerhint_choose) {
				ReportDataManager.UserGuideReportEvent ("teach_fingerhint_choose");
				AppFacade.Instance.GetDataManager ().UserGuideData.Teach_fingerhint_choose = true;
			}
		}else if (eventType.Equals("teach_wordhint_use")) {
			if (!AppFacade.Instance.GetDataManager ().UserGuideData.Teach_wordhint_use) {
				ReportDataManager.UserGuideReportEvent ("teach_wordhint_use");
				AppFacade.Instance.GetDataManager ().UserGuideData.Teach_wordhint_use = true;
			}
		}else if (eventType.Equals("teach_wordhint_choose")) {
			if (!AppFacade.Instance.GetDataManager ().UserGuideData.Teach_wordhint_choose) {
				ReportDataManager.UserGuideReportEvent ("teach_wordhint_choose");
				AppFacade.Instance.GetDataManager ().UserGuideData.Teach_wordhint_choose = true;
			}
		}else if (eventType.Equals("teach_superhint_use")) {
			if (!AppFacade.Instance.GetDataManager ().UserGuideData.Teach_superhint_use) {
				ReportDataManager.UserGuideReportEvent ("teach_superhint_use");
				AppFacade.Instance.GetDataManager ().UserGuideData.Teach_superhint_use = true;
			}
		}
		//bonus引导
		else if (eventType.Equals ("teach_bonus_first")) {
			// The bonus and group events continue the same else-if chain, so at most one event
			// from this chain is sent per call.
			if (!AppFacade.Instance.GetDataManager ().UserGuideData.Teach_bonus_first) {
				ReportDataManager.UserGuideReportEvent ("teach_bonus_first");
				AppFacade.Instance.GetDataManager ().UserGuideData.Teach_bonus_first = true;
			}
		} else if (eventType.Equals ("teach_bonus_full_first")) {
			if (!AppFacade.Instance.GetDataManager ().UserGuideData.Teach_bonus_full_first) {
				ReportDataManager.UserGuideReportEvent ("teach_bonus_full_first");
				AppFacade.Instance.GetDataManager ().UserGuideData.Teach_bonus_full_first = true;
			}
		} else if (eventType.Equals ("teach_group_hint")) {
			if (!AppFacade.Instance.GetDataManager ().UserGuideData.Teach_group_hint) {
				ReportDataManager.UserGuideReportEvent ("teach_group_hint");
				AppFacade.Instance.GetDataManager ().UserGuideData.Teach_group_hint = true;
			}
		}
	}

	//隐藏整个遮罩的时候，需要判断一下是否处于技能引导模式
	public bool BeInUserGuideMode() {
		// True while any skill guide mode is set, even after its panel has closed, until
		// StopUserGuideMode clears them.
		return UserGuideLogic.InNormalHintGuideMode || UserGuideLogic.InSuperHintGuideMode ||
			UserGuideLogic.InFingerHintGuideMode || UserGuideLogic.InWordHintGuideMode;
	}
	public void StopUserGuideMode(){
		// Clears the four modes only; the showing flags and the current guide type are left
		// untouched.
		UserGuideLogic.InNormalHintGuideMode = false;
		UserGuideLogic.InSuperHintGuideMode = false;
		UserGuideLogic.InFingerHintGuideMode = false;
		UserGuideLogic.InWordHintGuideMode = false;
	}
}
