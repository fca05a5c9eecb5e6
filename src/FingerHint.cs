/*
 * Runs a hint that targets one tile. Click arms the hint and highlights the controllable blocks;
 * during the pick-space guide it highlights only the guide's block. A later Hint call on a chosen
 * block finds the letter that belongs there, pays for it and animates the swap. Click fills the
 * idle effects, the highlighted blocks and isActive, and CancelStatus undoes them. The price
 * display and the payment both check the one-time free use first, then the remaining count, then
 * the coin cost.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FingerHint : HintBase {
	public Text price;
	public GameObject priceObj;
	public GameObject countObj;
	public GameObject freePriceObj;
	public Text remainCount;
	public GameObject activeIdleEffect;
	public bool isActive { get; set; }
	private ClassicGame classicGame;
	/// <summary>
	/// One free use. SetOnceFree sets it and CostLogic consumes it, and while it is set it
	/// overrides both the count and the price display.
	/// </summary>
	private bool onceFree = false;
	/// <summary>
	/// Pooled idle effects allocated in Click and recycled when the hint is cancelled or played.
	/// </summary>
	private List<GameObject> idleEffectList = new List<GameObject>();
	/// <summary>
	/// Filled only on the all-blocks path; CancelStatus moves these blocks back under their word
	/// layout.
	/// </summary>
	private List<Block> highLightBlocks = new List<Block>();
	/// <summary>
	/// The AddFingerHintCount event re-runs InitPriceStatus, so a granted hint refreshes the badge;
	/// OnDestroy removes both listeners.
	/// </summary>
	public void Init(ClassicGame classicGame){
		InitUserGuideUI();
		this.classicGame = classicGame;
		InitPriceStatus();
		EventUtil.EventDispatcher.AddEventListener(GlobalEvents.BlankAreaClick, OnBlankAreaClick);
		EventUtil.EventDispatcher.AddEventListener(GlobalEvents.AddFingerHintCount, InitPriceStatus);
	}
	void OnDestroy() {
		EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.AddFingerHintCount, InitPriceStatus);
		EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.BlankAreaClick, OnBlankAreaClick);
	}
	
	public void InitPriceStatus() {
		if (!onceFree){	
			freePriceObj.SetActive(false);
			InitCount();
		}
		else{
			freePriceObj.SetActive(true);
			priceObj.SetActive(false);
			countObj.SetActive(false);
		}
	}
	/// <summary>
	/// For example, a remaining count of 3 shows "3" and hides the price; a count of 0 shows the
	/// coin cost from SkillData instead.
	/// </summary>
	public void InitCount() {
		int remainCount = AppFacade.Instance.GetDataManager().SkillData.FingerHintRemainCount;
		if (remainCount > 0) {
			countObj.SetActive(true);
			priceObj.SetActive(false);
			this.remainCount.text = remainCount.ToString();
		}
		else {
			countObj.SetActive(false);
			priceObj.SetActive(true);
			InitPrice();
		}
	}
	public void OnBlankAreaClick() {
		if (isActive && CanCancelStatus()){
			CancelStatus();
		}
	}
	/// <summary>
	/// While the pick-space guide is showing, the player stays in hint mode until a hint has
	/// finished at least once, and HintAnimationCor sets that flag.
	/// </summary>
	private bool CanCancelStatus() {
		if (!PlayMaster.instance.classicGame.PickspaceHintGuideShowed) {
			return true;
		}

		if (hintFinishedGreatOrEqualOnce) {
			return true;
		}
		return false;
	}
	public void SetOnceFree(){
		onceFree = true;
		InitPriceStatus();
	}
	public void InitPrice(){
		price.text = AppFacade.Instance.GetDataManager().SkillData.FingerHintCost.ToString();
	}

	/// <summary>
	/// Only availability is checked here. Payment happens later in Hint through CostLogic, so
	/// arming and cancelling cost nothing.
	/// </summary>
	public void Click(){
		PlayMaster.instance.ResetCoverClick();
		if (!CanBeUsed()) {
			UiManager.Instance.ShowDialog(DialogType.Shop, DialogShow.REPLACE_CURRENT);
			return;
		}
		classicGame.SkillCancelMask.raycastTarget = true;
		// The guide state is captured before the guide is reset to None, so the rest of this
		// method still follows the guide path.
		bool hintGuideStatus = PlayMaster.instance.userGuide.ShowingPickSpaceHint;
		if (hintGuideStatus){
			PlayMaster.instance.classicGame.ReportData("teach_fingerhint_use");
			PlayMaster.instance.userGuide.InitUserGuide(UserGuid.GuideType.None);
		}

		// A second click while armed turns the hint off, if cancelling is allowed, and returns
		// without highlighting again.
		if (isActive){
			if (CanCancelStatus()) {
				CancelStatus();
			}
			return;
		}
		if (!hintGuideStatus){
			activeIdleEffect.SetActive(true);
		}
		idleEffectList.Clear();
		highLightBlocks.Clear();

		isActive = true;
		PlayMaster.instance.PriorMask.enabled = true;
		Block targetBlock = null;
		// Guide path: the block comes from the "hint2" coordinates and is used only if its cell
		// can be controlled; otherwise targetBlock is set to null and every block is highlighted.
		if (hintGuideStatus) {
            int xcoord = 0, ycoord = 0;
			PlayMaster.instance.classicGame.GetHintPosition("hint2", out xcoord, out ycoord);
            WordContent targetContent = null;
            targetBlock = PlayMaster.instance.classicGame.GetBlockByCoord(xcoord, ycoord, out targetContent);
			if (targetBlock != null && targetBlock.cell.CanCtrl()) {
				targetContent.BreakLayout ();
				var effect = RuntimeEffectPool.instance.FingerHintIdlePool.Allocate();
				idleEffectList.Add(effect);
				effect.transform.position = targetBlock.transform.position;
				effect.SetActive(true);
				// This block is not added to highLightBlocks, so CancelStatus does not move it
				// back; HintAnimationCor reparents the hinted block itself.
				PlayMaster.instance.JoinPriorUIGroup(targetBlock.transform);
				PlayMaster.instance.userGuide.ShowHideHand(targetBlock.transform);
			}
			else {
				targetBlock = null;
			}
		}
		if (targetBlock == null) {
			foreach (GameArea area in classicGame.gameAreaList) {
				foreach (WordContent content in area.wordContentList) {
					content.BreakLayout ();
				}
				foreach (Block block in area.blockList) {
					if (block.cell.CanCtrl()) {
						var effect = RuntimeEffectPool.instance.FingerHintIdlePool.Allocate();
						idleEffectList.Add(effect);
						highLightBlocks.Add(block);
						effect.transform.position = block.transform.position;
						effect.SetActive(true);
						PlayMaster.instance.JoinPriorUIGroup(block.transform);
					}
				}
			}
		}


		// Any cell selected by an earlier tap is reset to normal and cleared before the hint takes
		// over.
		if (PlayMaster.instance.cellClickSelected != null) {
			PlayMaster.instance.cellClickSelected.SetStatus(Cell.CellStatusType.normal);
			PlayMaster.instance.SetCellClickSelected(null);
		}
		// The button joins the priority group too; CancelStatus moves it back under the skill
		// manager.
		PlayMaster.instance.JoinPriorUIGroup(transform);

		ReportDataManager.Gameplay_btn_hint(2);
		AppFacade.Instance.GetDataManager().localInfo.HintUse();
        Sound.instance.PlayButton(Sound.Button.Default);

	}

	/// <summary>
	/// Checks in the same order as CostLogic. For example, with no free use, a count of 0, a cost
	/// of 30 and a balance of 25, it returns false.
	/// </summary>
	public bool CanBeUsed(){
		if (onceFree) {
			return true;
		}
		if (AppFacade.Instance.GetDataManager().SkillData.FingerHintRemainCount > 0) {
			return true;
		}
		int cost = AppFacade.Instance.GetDataManager().SkillData.FingerHintCost;
		if (AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance >= cost) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Consumes the first source available, in this order: free use, then remaining count, then
	/// coins. The free use records no statistics, the count records a cost of 0, and coins record
	/// the real cost. When it returns false, nothing is changed.
	/// </summary>
	public bool CostLogic() {
		if (onceFree) {
			onceFree = false;
			return true;
		}
		if (AppFacade.Instance.GetDataManager().SkillData.FingerHintRemainCount > 0) {
			AppFacade.Instance.GetDataManager().SkillData.FingerHintRemainCount--;
			AppFacade.Instance.GetDataManager().PropStatisticsData.AddConsume(0, 1, 0, 0, 0, true, AppFacade.Instance.GetDataManager().LevelData.currentAbsLevel);
			return true;
		}
		int cost = AppFacade.Instance.GetDataManager().SkillData.FingerHintCost;
		if (AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance >= cost) {
			AppFacade.Instance.GetDataManager().CurrencyData.DebitBalance(cost);
			AppFacade.Instance.GetDataManager().PropStatisticsData.AddConsume(0, 1, 0, 0, cost, true, AppFacade.Instance.GetDataManager().LevelData.currentAbsLevel);
			return true;
		}
		return false;
	}

	public void Hint(Block blockHinted){
		// The answer cell is found before paying: a tile with none is not hinted.
		var anwserCell = HintLogic(blockHinted);
		if (anwserCell != null && CostLogic()) {
            if (PlayMaster.instance.classicGame.PickspaceHintGuideShowed) {
                PlayMaster.instance.classicGame.ReportData("teach_fingerhint_choose");
            }
			// This Enable is matched by the Disable at the end of HintAnimationCor.
			classicGame.forbidenCtrlCover.Enable();
			PlayMaster.instance.userGuide.ShowHideHand(null);

			HintAnimation(blockHinted, anwserCell);
			InitPriceStatus();
			AppFacade.Instance.GetAdManager().OnHintUsed();

			//reportData
			ReportDataManager.Gameplay_btn_hint_2_choose();
		}
	}

	/// <summary>
	/// Target word: the content's fixed answer, or else the first free answer still unfixed in the
	/// area. The letter at the block's position in its word is then looked up in the area. For
	/// example, the word "CAT" and block index 1 give 'A'. A cell found elsewhere is flagged
	/// isHintFinish, so EndOperation marks it correct after the swap; if the block already holds
	/// that cell, it is finished at once. Returns null when there is no word or no matching cell.
	/// </summary>
	public Cell HintLogic(Block blockHinted){
		WordContent targetContent = blockHinted.wordContent;
		string targetWord = "";

		if (targetContent.GetFixedAnswer() == "") {
			var freeAnswers = targetContent.gameArea.GetListOfFreeAnswers(targetContent);
			foreach (var content in targetContent.gameArea.wordContentList) {
				freeAnswers.Remove(content.GetFixedAnswer());
			}
			if (freeAnswers.Count > 0) {
				targetWord = freeAnswers [0];
			}
		}
		else {
			targetWord = targetContent.GetFixedAnswer();
		}

		Cell findedCell = null;
		if (targetWord != "") {
			int posOfWord = targetContent.blockList.IndexOf(blockHinted);
			char findLetter = targetWord [posOfWord];
			findedCell = targetContent.gameArea.FindASpecificCell(findLetter);
			if (findedCell == null) {
				return null;
			}
			if (blockHinted.cell != findedCell) {
				findedCell.isHintFinish = true;
			}
			else {
				blockHinted.cell.SetFinish();
			}
		}

		return findedCell;
	}

	public void HintAnimation(Block blockHinted, Cell cellFinded){
		StartCoroutine(HintAnimationCor(blockHinted, cellFinded));
	}
	/// <summary>
	/// Timeline: a click effect plays, the other highlighted blocks are released, then a 1 s wait,
	/// the swap, and CancelStatus. The 0.8 s wait covers EndOperation's 0.3 s delay plus its 0.4 s
	/// move (0.7 s) before input is restored and answers are checked.
	/// </summary>
	public IEnumerator HintAnimationCor(Block blockHinted, Cell cellFinded){
		if (cellFinded == null) {
			BetaLog.Log.Error ("NULL");
		}
		hintFinishedGreatOrEqualOnce = true;
		var clickHint = RuntimeEffectPool.instance.FingerHintClickPool.Allocate();
		clickHint.transform.position = blockHinted.transform.position;
		PlayMaster.instance.JoinHighestUIGroup (clickHint.transform);
		clickHint.SetActive(true);
		Sound.instance.Play(Sound.Others.Hint);

		foreach (var block in highLightBlocks) {
			if (block != blockHinted) {
				block.transform.SetParent (block.wordContent.Layout.transform);
			}
		}
		foreach (var idleEffect in idleEffectList) {
			RuntimeEffectPool.instance.FingerHintIdlePool.Recycle (idleEffect);
		}
		yield return new WaitForSeconds(1f);

		// When the block already held the right cell, HintLogic has finished it and no swap is
		// needed.
		if (blockHinted.cell != cellFinded) {
			SwitchCell(blockHinted.cell, cellFinded);
		}

		blockHinted.transform.SetParent(blockHinted.wordContent.Layout.transform);

		CancelStatus();
        yield return new WaitForSeconds(0.8f);
		classicGame.forbidenCtrlCover.Disable();
		blockHinted.wordContent.CheckFixedAnswer();
		blockHinted.wordContent.gameArea.CheckAnswer();
		FinishOnceHint();
	}

	/// <summary>
	/// Swaps only the letters and their texts between two cells; the blocks and the parents stay as
	/// they are.
	/// </summary>
	private void ChangeLetter(Cell cellA, Cell cellB){
		char temp = cellB.letter;
		cellB.letter = cellA.letter;
		cellA.letter = temp;
		cellA.letterText.text = cellA.letter.ToString();
		cellB.letterText.text = cellB.letter.ToString();
	}

	/// <summary>
	/// belongBlock is swapped in both directions and each block's cell is reassigned, so
	/// cell.belongBlock and block.cell point at each other again. The animators are turned off
	/// before the cells are tweened to their new blocks.
	/// </summary>
	public void SwitchCell(Cell cellA, Cell cellB){
		cellA.ani.enabled = false;
		cellB.ani.enabled = false;
		Block tempBlock = cellA.belongBlock;
		cellA.belongBlock = cellB.belongBlock;
		cellB.belongBlock = tempBlock;
		cellA.belongBlock.cell = cellA;
		cellB.belongBlock.cell = cellB;

		cellA.SetStatus(Cell.CellStatusType.select);
		cellB.SetStatus(Cell.CellStatusType.select);
		EndOperation(cellA);
		EndOperation(cellB);
		cellA.SetCellScale (1f);
		cellB.SetCellScale(1f);
	}

	//更换棋子的tween动画
	public void EndOperation(Cell cell){
		// Waits 0.3 s, then moves for 0.4 s. On completion the cell is parented under its new
		// block; a hint-flagged cell becomes correct and finished, any other cell goes back to
		// normal.
		cell.transform.DOMove(cell.belongBlock.transform.position, 0.4f).SetDelay(0.3f).OnComplete(delegate {
			cell.transform.SetParent(cell.belongBlock.transform);
            cell.DragPar.SetActive(false);
			if (cell.isHintFinish) {
				cell.SetStatus(Cell.CellStatusType.correct);
				cell.SetFinish();
			}
			else {
				cell.SetStatus(Cell.CellStatusType.normal);
			}
		});
	}

	/// <summary>
	/// Reverses what Click set up: the flag, the mask, the idle effects, the highlighted blocks'
	/// parents, the button's parent and the cancel mask's raycast.
	/// </summary>
	public void CancelStatus() {
		isActive = false;
		activeIdleEffect.SetActive(false);
		PlayMaster.instance.PriorMask.enabled = false;
		if (idleEffectList.Count > 0) {
			foreach (var idleEffect in idleEffectList) {
				RuntimeEffectPool.instance.FingerHintIdlePool.Recycle(idleEffect);
			}
		}
		foreach (var block in highLightBlocks) {
			block.transform.SetParent (block.wordContent.Layout.transform);
		}
		transform.SetParent(PlayMaster.instance.classicGame.skillManager.transform);
		classicGame.SkillCancelMask.raycastTarget = false;
	}

	/// <summary>
	/// This key selects the unlock check in HintBase and the guide position in Click.
	/// </summary>
	public override string GetHintName(){
		return "hint2";
	}
}
