/*
 * Represents one answer row of blocks in a game area and decides when its letters form a valid
 * word. A cell that is no longer controllable counts as filled. From the filled letters,
 * CheckFixedAnswer narrows the area's answers to those matching in length and position, and pins
 * fixedAnswer once a single one is left. CheckAnswer compares the current letters with the fixed
 * answer or the area's free answers and plays the correct animation on a match. CheckBonusword
 * reuses the string CheckAnswer built to record and animate extra words.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using BetaLog;

public class WordContent : MonoBehaviour
{
    public List<Block> blockList;

    /// <summary>
    /// Current letters as built by CheckAnswer. CheckBonusword reads and lower-cases it, so
    /// CheckAnswer must run first.
    /// </summary>
    private string answer = string.Empty;

    /// <summary>
    /// The last string CheckBonusword examined. Both checks return false while the row still spells
    /// it.
    /// </summary>
    private string answerBuffer = string.Empty;

    /// <summary>
    /// Empty until the row is pinned to one answer, either by CheckFixedAnswer or by a match in
    /// CheckAnswer. SuperHint reads it to know which letters the row needs.
    /// </summary>
    private string fixedAnswer = string.Empty;

    [HideInInspector]
    public GameArea gameArea;

    public HorizontalLayoutGroup Layout;

    public GameObject wordHintMask;

    public Animator correctAni;
    public Animator bonusAni;
    public Animator newBonusAni;
    public AnimationClip newBonusAnimationClip;
    public RectTransform CorrectRect;
    public RectTransform BonusRect;
    public RectTransform newBonusRect;
    public RectTransform selfRect;

    public bool isFinish;

    /// <summary>
    /// gameArea must be set before CheckFixedAnswer, which reads the area's answers.
    /// </summary>
    public void Init(GameArea gameArea)
    {
        this.gameArea = gameArea;
        CheckFixedAnswer();
    }

    /// <summary>
    /// Turns off both size fitting and horizontal layout so that child positions set by code are
    /// kept.
    /// </summary>
    public void BreakLayout()
    {
        Layout.GetComponent<ContentSizeFitter>().enabled = false;
        Layout.enabled = false;
    }

    /// <summary>
    /// Every overlay takes the row size. CorrectRect is shifted left by half the width, for example
    /// to x = -150 for a width of 300.
    /// </summary>
    public void SetCorrectRect(Vector2 vec2)
    {
        CorrectRect.sizeDelta = vec2;
        BonusRect.sizeDelta = vec2;
        newBonusRect.sizeDelta = vec2;
        wordHintMask.GetComponent<RectTransform>().sizeDelta = vec2;
        selfRect.sizeDelta = vec2;
        CorrectRect.localPosition = new Vector3(-vec2.x / 2, 0, 0);
        
    }

    public string GetFixedAnswer()
    {
        return fixedAnswer;
    }

    /// <summary>
    /// Joins the current letters whether or not their cells are locked.
    /// </summary>
    public string GetFinishAnswer()
    {
        string result = string.Empty;
        foreach (Block b in blockList)
        {
            result += b.cell.letter;
        }
        return result;
    }

    public int Length()
    {
        return blockList.Count;
    }

    /// <summary>
    /// A block counts as unfilled while its cell is controllable.
    /// </summary>
    public int UnFilledCount()
    {
        int result = 0;
        foreach (Block b in blockList)
        {
            if (b.cell.CanCtrl())
            {
                result++;
            }
        }
        return result;
    }

    public void ResetPicked()
    {
        foreach (Block b in blockList)
        {
            b.cell.ResetPick();
        }
    }

    public List<Block> GetUnFilledBlocks()
    {
        List<Block> result = new List<Block>();

        foreach (Block b in blockList)
        {
            if (b.cell.CanCtrl())
            {
                result.Add(b);
            }
        }
        return result;
    }
    /// <summary>
    /// Returns null when no cell in the row is controllable.
    /// </summary>
    public Block RandomAUnFinishBlock()
    {
        List<Block> unfilledBlocks = new List<Block>();

        foreach (Block b in blockList)
        {
            if (b.cell.CanCtrl())
            {
                unfilledBlocks.Add(b);
            }
        }

        if (unfilledBlocks.Count > 0)
        {
            return unfilledBlocks[UnityEngine.Random.Range(0, unfilledBlocks.Count)];
        }
        return null;
    }

    public bool HasFilledBlock()
    {
        foreach (Block b in blockList)
        {
            if (!b.cell.CanCtrl())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Styles the row as complete when no cell is controllable. Unlike CheckAnswer, it plays no
    /// sound and leaves fixedAnswer unchanged.
    /// </summary>
    public void CheckFinished()
    {
        Block findOne = blockList.Find(x => x.cell.CanCtrl());
        if (findOne == null)
        {
            foreach (Block b in blockList)
            {
                b.cell.letterText.color = Color.white;
                b.cell.selfImage.enabled = false;
                b.cell.lockImage.enabled = false;
            }
            correctAni.gameObject.SetActive(true);
            isFinish = true;
        }
    }

    /// <summary>
    /// Returns false at once if the letters equal answerBuffer. With no fixed answer, any free
    /// answer of the area may match; otherwise only the fixed one can. A match finishes every cell,
    /// starts CorrectCor and stores the matched string as fixedAnswer.
    /// </summary>
    public bool CheckAnswer()
    {
        answer = string.Empty;
        foreach (Block b in blockList)
        {
            answer += b.cell.letter;
        }

        if (answer == answerBuffer)
            return false;

        if (fixedAnswer == string.Empty)
        {
            foreach (string s in gameArea.GetListOfFreeAnswers(this))
            {
                if (s == answer)
                {
                    foreach (Block b in blockList)
                    {
                        b.cell.SetFinish();
                    }
                    StartCoroutine(CorrectCor());
                    isFinish = true;
                    fixedAnswer = answer;
                    return true;
                }
            }

        }
        else
        {
            if (fixedAnswer == answer)
            {
                foreach (Block b in blockList)
                {
                    b.cell.SetFinish();
                }
                StartCoroutine(CorrectCor());
                isFinish = true;
                fixedAnswer = answer;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Cells are finished and styled one at a time, each with a pooled effect that is recycled
    /// after CellCorrectEffectIntervalTime.
    /// </summary>
    IEnumerator CorrectCor()
    {
        Sound.instance.Play(Sound.Others.Correct);
        correctAni.gameObject.SetActive(true);
        foreach (Block b in blockList)
        {
            b.cell.SetFinish();

            b.cell.letterText.color = Color.white;
            b.cell.selfImage.enabled = false;
            b.cell.lockImage.enabled = false;

            var coef = RuntimeEffectPool.instance.CorrectEffectPool.Allocate();
            coef.transform.position = b.transform.position;
            coef.SetActive(true);
            yield return new WaitForSeconds(PlayMaster.instance.ArtParam.CellCorrectEffectIntervalTime);
            RuntimeEffectPool.instance.CorrectEffectPool.Recycle(coef);
        }
    }

    /// <summary>
    /// Skips a string already examined and any answer of the area. A new extra word is recorded and
    /// counted, may block input for a guide, adds a combo and plays NewBonusword. A repeat marks
    /// the row as bonus and plays RepeatBonusword. Both cases return true.
    /// </summary>
    public bool CheckBonusword()
    {
        if (this.answer == this.answerBuffer || gameArea.GetListOfAnswers().Contains(this.answer))
        {
            return false;
        }

        this.answerBuffer = answer;

        int lastAnswerLength = this.answer.Length;
        // Lower-cased only after answerBuffer was set, so the buffer keeps the original case.
        this.answer = this.answer.ToLower();
        // find extra words
        bool foundBonusword = AppFacade.Instance.GetDataManager().LevelData.ExtraWordIsContains(this.answer);

        if (foundBonusword)
        {
            if (!AppFacade.Instance.GetDataManager().LevelData.bonusWordFinded.Contains(this.answer))
            {
                AppFacade.Instance.GetDataManager().LevelData.AddBonusWordFinded(this.answer);
                AppFacade.Instance.GetDataManager().LevelData.bonusWordFindedCount++;

                BetaLog.Log.Info($"HasBonusGuid(answer) {PlayMaster.instance.classicGame.BonuswordComponent.HasBonusGuid(this.answer)} ShowGetBonusWordGuidance {PlayMaster.instance.classicGame.ShowGetBonusWordGuidance()}");
                if ((PlayMaster.instance.classicGame.BonuswordComponent.BeforeFirstFindBonus(this.answer) 
                    &&  PlayMaster.instance.classicGame.ShowBonusFillGuide())
                    || (PlayMaster.instance.classicGame.BonuswordComponent.HasBonusGuid(this.answer) && PlayMaster.instance.classicGame.ShowGetBonusWordGuidance()))
                {
                    PlayMaster.instance.userGuide.EnableForbiddenControl(true);
                }
                PlayMaster.instance.classicGame.comboManager.Combo(1);
                StartCoroutine(NewBonusword(answer));
            }
            else
            {
                foreach (Block b in blockList)
                    b.cell.SetStatus(Cell.CellStatusType.bonus);

                StartCoroutine(RepeatBonusword());
                
            }
            return true;
        }
        return false;
    }


    /// <summary>
    /// The flying effect is allocated here and handed to NewFindBonuswordAni, not recycled in this
    /// method. Afterwards each cell returns to normal if it is still controllable, otherwise to
    /// correct.
    /// </summary>
    IEnumerator NewBonusword(string Bonusword)
    {
        Sound.instance.Play(Sound.Others.Bonus);

        foreach (Block block in blockList)
        {
            block.cell.SetStatus(Cell.CellStatusType.bonus);
            block.cell.ani.enabled = true;

            block.cell.ani.SetTrigger("Bonus");
            yield return new WaitForSeconds(0.1f);
        }

        newBonusAni.gameObject.SetActive(true);
        yield return new WaitForSeconds(newBonusAnimationClip.length - 0.1f);

        var flyPar = RuntimeEffectPool.instance.NewBonuswordEffectPool.Allocate();
        flyPar.transform.position = transform.position;

        PlayMaster.instance.classicGame.BonuswordComponent.NewFindBonuswordAni(Bonusword, flyPar);

        foreach (Block b in blockList)
        {
            b.cell.bonusImage.DOFade(0, 0.2f);
            b.cell.ani.enabled = false;
        }

        yield return new WaitForSeconds(0.1f);
        newBonusAni.gameObject.SetActive(false);

        foreach (Block b in blockList)
        {
            if (b.cell.CanCtrl())
            {
                b.cell.SetStatus(Cell.CellStatusType.normal);
            }
            else
            {
                b.cell.SetStatus(Cell.CellStatusType.correct);
            }
        }

    }
    IEnumerator RepeatBonusword()
    {
        Sound.instance.Play(Sound.Others.Incorrect);

        bonusAni.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        bonusAni.gameObject.SetActive(false);

        foreach (Block b in blockList)
        {
            if (b.cell.CanCtrl())
            {
                b.cell.SetStatus(Cell.CellStatusType.normal);
            }
            else
            {
                b.cell.SetStatus(Cell.CellStatusType.correct);
            }
        }

    }

    /// <summary>
    /// Delegates to the word-hint skill for this row, then clears that skill's selection state.
    /// </summary>
    public void HintAWord()
    {
        PlayMaster.instance.classicGame.skillManager.wordHint.Hint(this);
        PlayMaster.instance.classicGame.skillManager.wordHint.CancelStatus();
    }
    #region prepAnswer

    /// <summary>
    /// Applies the same filter as CheckFixedAnswer but returns every remaining candidate instead of
    /// pinning one.
    /// </summary>
    public List<string> CheckPrepAnswers()
    {
        List<string> result = new List<string>();

        List<char> charList = new List<char>();

        // Locked cells add their letter and open cells add a dash placeholder, giving C-T for a
        // three-block row whose first and last cells are locked.
        foreach (Block b in blockList)
        {
            if (!b.cell.CanCtrl())
            {
                //此空格子已经填入正确答案
                charList.Add(b.cell.letter);
            }
            else
            {
                charList.Add('-');
            }
        }

        string tempstr = string.Empty;
        foreach (char c in charList)
        {
            tempstr += c;
        }

        List<string> prepAnswers = gameArea.GetListOfAnswers();

        List<string> removeList = gameArea.GetListOfAnswers();

        foreach (string s in prepAnswers)
        {
            if (s.Length != blockList.Count)
            {
                removeList.Remove(s);
                
            }
        }

        // Each locked position removes answers with a different letter there. The loop iterates
        // prepAnswers while removals go to removeList.
        for (int where = 0; where < charList.Count; where++)
        {
            char c = charList[where];
            if (c != '-')
            {
                foreach (string s in prepAnswers)
                {
                    if (s.Length == blockList.Count)
                    {
                        if (s[where] != c)
                        {

                            removeList.Remove(s);
                        }
                    }
                }
            }
        }

        return removeList;
    }

    /// <summary>
    /// Once fixedAnswer is set, the early return keeps it. For example, with pattern C-T and
    /// answers CAT, COT, DOG and CATS, CATS fails on length and DOG on the first letter, which
    /// leaves two, so nothing is fixed.
    /// </summary>
    public void CheckFixedAnswer()
    {

        if (fixedAnswer != string.Empty)
        {
            return;
        }

        List<char> charList = new List<char>();
        foreach (Block b in blockList)
        {
            if (!b.cell.CanCtrl())
            {
                //此空格子已经填入正确答案
                charList.Add(b.cell.letter);
            }
            else
            {
                charList.Add('-');
            }
        }

        string tempstr = string.Empty;
        foreach (char c in charList)
        {
            tempstr += c;
        }
        Log.Error("the now string is " + tempstr);

        List<string> prepAnswers = gameArea.GetListOfAnswers();

        List<string> removeList = gameArea.GetListOfAnswers();

        foreach (string s in prepAnswers)
        {
            if (s.Length != blockList.Count)
            {
                removeList.Remove(s);

            }
        }

        for (int where = 0; where < charList.Count; where++)
        {
            char c = charList[where];
            if (c != '-')
            {
                foreach (string s in prepAnswers)
                {
                    if (s.Length == blockList.Count)
                    {
                        if (s[where] != c)
                        {

                            removeList.Remove(s);
                        }
                    }
                }
            }
        }
        Log.Error("fixed answer prep answers " + removeList.Count);
        // Only a single remaining candidate pins the answer; zero or several leave it empty.
        if (removeList.Count == 1)
        {
            fixedAnswer = removeList[0];
        }
    }

    #endregion

}
