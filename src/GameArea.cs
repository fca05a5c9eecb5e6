/*
 * Builds one puzzle area from AreaInfo: one word content per answer and one block with a cell per
 * letter, sized to the longest word. It then answers hint queries (free answers, matching cells,
 * blocks by coordinate) and runs the answer checks. CheckAnswer checks each unfinished word, feeds
 * the combo, updates areaFinish and then asks ClassicGame to check for a win. A hint area that
 * becomes finished blocks input and fires the normal hint through AreaHint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;

public class GameArea : MonoBehaviour
{
	public  WordContent wordContentPrefab;
	public  Block blockPrefab;
	public  Cell cellPrefab;
	public  Transform LayoutTransform;
	public VerticalLayoutGroup Layout;
	public  Image cantMoveMask;
	public  Animator backgroundAni;
	public  Animator hintAreaAnimator;
	public Transform hintBulb;
	public AnimationClip backgroundAnimationClip;
	public AnimationClip backgroundSlowAnimationClip;

	public Image normalBGImage;
	public GameObject hintBGImage;

	[HideInInspector]
	public List<string> answerList;
	[HideInInspector]
	public List<Block> blockList;
	[HideInInspector]
	public List<Block> fixedBlockList;
	[HideInInspector]
	public List<WordContent> wordContentList;

	private ClassicGame classicGame;
	private AreaInfo areaInfo;
	private RectTransform rectTransform;
	private bool isHintArea;
	/// <summary>
	/// Remembers the last result, so AreaHint starts only when the area changes from unfinished to
	/// finished.
	/// </summary>
	private bool areaFinish;
	/// <summary>
	/// The running fade is killed before a new one starts, so the show and hide fades never run at
	/// once.
	/// </summary>
	private Tween areaCantMaskTween = null;
	private List<int> indexes = new List<int>();
	private List<WordContent> newFindWordContent = new List<WordContent>();

	public void Init(ClassicGame  classicGame ,  AreaInfo areaInfo)
	{
		
		this.classicGame = classicGame;
		this.areaInfo = areaInfo;
		rectTransform = GetComponent<RectTransform>();

		// For example, the answers "CAT" and "HORSE" give maxlength 5 and count 2, so the area is
		// 595 x 275 and the layout is 610 x 290.
		int count = areaInfo.answers.Count;
		int maxlength = 0;
		foreach (string word in areaInfo.answers)
		{
			if(word.Length  > maxlength)
			{
				maxlength = word.Length;
			}
		}
		rectTransform.sizeDelta = new Vector2(110 * maxlength + 45,120 * count + 35);
		Layout.GetComponent<RectTransform>().sizeDelta = new Vector2(110 * maxlength + 60,120 * count + 50);

		string letters = areaInfo.letters;
		answerList = areaInfo.answers;

		isHintArea = areaInfo.hintedTag;
		if (isHintArea) {
			SetHintBGImage ();
		}
		// One index walks letters and fixedTag across all words. For example, "AB" then "CDE" use
		// indices 0–1 and then 2–4.
		int curLetterIndex = 0;
		for (int i = 0;i < answerList.Count;i++)
		{
			string curWord = answerList[i];
			int wordLength = curWord.Length;
			WordContent wordContent = Instantiate(wordContentPrefab,LayoutTransform);
			wordContentList.Add (wordContent);
			
			// For example, 3 letters with a spacing of 10 give a width of 320.
			wordContent.SetCorrectRect(new Vector2(100 * wordLength + wordContent.Layout.spacing * (wordLength - 1),100));

			for (int j = 0; j < wordLength; j++)
			{
				Block block = Instantiate(blockPrefab,wordContent.Layout.transform);
				block.Init(wordContent);
				wordContent.blockList.Add (block);
				blockList.Add (block);
				Cell cell = Instantiate(cellPrefab,block.transform);
				classicGame.allCellSorted.Add (cell);
				// A '1' at this letter's index locks the cell and records it in preLockCells.
				if (areaInfo.fixedTag[curLetterIndex] == '1') {
					cell.SetLock();
					classicGame.preLockCells.Add (cell);
				}

				cell.letter = letters[curLetterIndex];
				curLetterIndex += 1;
				cell.belongBlock = block;
				block.cell = cell;
				cell.Init(this);
			}
			wordContent.Init(this);

		}
	}

	public void SetFixedBlockList(List<Block> blocklist) {
		fixedBlockList = blocklist;
	}

	public void SetHintBGImage(){
		hintBGImage.SetActive (true);
		normalBGImage.enabled = false;
	}

	public void BreakLayout(){
		Layout.GetComponent<ContentSizeFitter> ().enabled = false;
		Layout.enabled = false;
	}

	public void HideBG(){
		normalBGImage.DOFade (0, 0.3f);
		hintBGImage.GetComponent<CanvasGroup> ().DOFade (0, 0.3f);
	}

	public void DoCantMoveMask(){
		if (areaCantMaskTween != null) {
			areaCantMaskTween.Kill ();
			areaCantMaskTween = null;
		}
		areaCantMaskTween = cantMoveMask.DOFade (0.8f, 0.1f);
	}
	public void ResetCantMoveMask(){
		if (areaCantMaskTween != null) {
			areaCantMaskTween.Kill ();
			areaCantMaskTween = null;
		}
		areaCantMaskTween = cantMoveMask.DOFade (0f, 0.1f);
	}


	/// <summary>
	/// Copies the answers and removes each content's fixed answer, one occurrence per call. It then
	/// gathers the candidate lists of the other contents; when CheckIfNeedRemove says they all
	/// share one set, that set is removed as well, leaving the rest to specificContent.
	/// </summary>
	public List<string> GetListOfFreeAnswers(WordContent specificContent){
		List<string> freeWord = new List<string> ();
		List<List<string>> preAnswerHolder = new List<List<string>> ();
		foreach (var anwser in answerList) {
			freeWord.Add (anwser);
		}

		foreach (var content in wordContentList) {
			freeWord.Remove (content.GetFixedAnswer ());
		}

		for (int i = 0; i < wordContentList.Count; i++) {
			var content = wordContentList[i];
			if (content == specificContent) {
				continue;
			}
			preAnswerHolder.Add (content.CheckPrepAnswers ());
		}

		if (CheckIfNeedRemove (preAnswerHolder)) {
			foreach (var word in preAnswerHolder[0]) {
				freeWord.Remove (word);
			}
		}
		return freeWord;
	}

	/// <summary>
	/// True only when these all hold: the lists have equal length; each later list holds every word
	/// of the first, counting repeats; not every list is as long as answerList; and the area has
	/// more than two words. For example, three lists {A,B} in a four-word area return true.
	/// </summary>
	private bool CheckIfNeedRemove(List<List<string>> comp){
		var count = comp [0].Count;
		foreach (var list in comp) {
			if (list.Count != count) {
				return false;
			}
		}
		for (int i = 1; i < comp.Count; i++) {
			var tempComp = GetDeepCopyOfList (comp[0]);
			foreach (var word in comp[i]) {
				tempComp.Remove (word);
			}

			if (tempComp.Count != 0) {
				return false;
			}
		}

		if (IfAllFree (comp)) {
			return false;
		}

		if (wordContentList.Count == 2) {
			return false;
		}

		return true;
	}

	private bool IfAllFree(List<List<string>> comp){
		foreach (var list in comp) {
			if (list.Count != answerList.Count) {
				return false;
			}
		}
		return true;
	}

	public List<string> GetDeepCopyOfList(List<string> origin){
		List<string> newList = new List<string> ();
		foreach (var element in origin) {
			newList.Add (element);
		}
		return newList;
	}

	/// <summary>
	/// Removes one occurrence per finished content, so repeated answers are handled one at a time.
	/// </summary>
	public List<string> GetListOfUnFinishAnswers(){
		List<string> unFinishAnswerList = new List<string> ();
		foreach (var answer in answerList) {
			unFinishAnswerList.Add (answer);
		}
		foreach (var content in wordContentList) {
			if (content.isFinish) {
				unFinishAnswerList.Remove (content.GetFinishAnswer ());
			}
		}
		return unFinishAnswerList;
	}

	public List<string> GetListOfAnswers(){
		List<string> AnswerList = new List<string> ();
		foreach (var answer in answerList) {
			AnswerList.Add (answer);
		}
		return AnswerList;
	}

	public int UnFilledCount(){
		int num = 0;
		foreach (var content in wordContentList) {
			num += content.UnFilledCount ();
		}
		return num;
	}

	public void ResetPicked(){
		foreach (Block block in blockList) {
			block.cell.ResetPick ();
		}
	}

	//是否完成要检查的字
	public void CheckAnswer()
	{
		var hasNotChecked = false;
		newFindWordContent.Clear();
		foreach(WordContent content in wordContentList)
		{
			if (!content.isFinish) {
				if (!content.CheckAnswer ()) {
					if (!content.CheckBonusword ()) {
						hasNotChecked = true;
					}
				}
				else {
					classicGame.ReportData("EventLinkAWord");
					newFindWordContent.Add(content);
				}
			}
		}

		if (newFindWordContent.Count > 0) {
			AppFacade.Instance.GetAdManager ().OnPlayerMakeAnswer (true);
		}
		else if (!hasNotChecked) {
			AppFacade.Instance.GetAdManager ().OnPlayerMakeAnswer (false);
		}

		classicGame.comboManager.Combo (newFindWordContent.Count);
		// CheckFinish runs before CheckWin, so areaFinish is already updated when the win is
		// checked.
		CheckFinish();
		classicGame.CheckWin();
	
	}

	//检查单个区域的总体是否完成
	private void CheckFinish()
	{
		foreach (WordContent content in wordContentList)
		{
			if (!content.isFinish)
			{
				areaFinish = false;
				return;
			}
		}
		// The Enable here is matched by the Disable at the end of AreaHint.
		if (isHintArea && !areaFinish) {
			classicGame.forbidenCtrlCover.Enable ();
			StartCoroutine (AreaHint ());		
		}
		areaFinish = true;		
	}

	/// <summary>
	/// Sets areaFinish without starting AreaHint, so an area loaded as finished does not replay its
	/// hint.
	/// </summary>
	public void SetFinishStatusOnLoad(){
		foreach (WordContent content in wordContentList)
		{
			if (!content.isFinish)
			{
				areaFinish = false;
				return;
			}
		}
		areaFinish = true;	
	}

	//区域完成提示
	public IEnumerator AreaHint(){
		yield return new WaitForSeconds (PlayMaster.instance.ArtParam.areaHintDelayTime);
		hintAreaAnimator.SetTrigger ("use");
		yield return new WaitForSeconds(0.2f);
		classicGame.skillManager.normalHint.Hint (hintBulb);
		classicGame.forbidenCtrlCover.Disable();
	}

	public bool IsFinish()
	{
		return areaFinish;
	}
		

	/// <summary>
	/// x indexes the word and y the letter within it; a value out of range throws from the List
	/// indexer.
	/// </summary>
	public Block GetBlockByCoord(int x, int y){
		return wordContentList [x].blockList [y];
	}

	/// <summary>
	/// Returns the first match in blockList order, skipping cells that cannot be controlled or are
	/// picked up.
	/// </summary>
	public Cell FindASpecificCell(char letter){
		foreach (var block in blockList) {
			if (block.cell.letter == letter && block.cell.CanCtrl() && !block.cell.pickedUp) {
				return block.cell;
			}
		}
		return null;
	}

	public List<WordContent> GetUnFinishContents() {
		List<WordContent> unFinishWordContents = new List<WordContent> ();
		foreach (var content in wordContentList) {
			if (!content.isFinish) {
				unFinishWordContents.Add (content);
			}
		}
		return unFinishWordContents;
	}

	public List<Block> GetUnFinishBlocks(){
		List<Block> blocks = new List<Block> ();
		foreach (var content in wordContentList) {
			blocks.AddRange (content.GetUnFilledBlocks ());
		}
		return blocks;
	}

}
