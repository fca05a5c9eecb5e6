/*
 * A Unity UI letter tile that the player moves between board slots, either by tapping two tiles or
 * by dragging one onto another. The pointer handlers share one selection held in
 * PlayMaster.cellClickSelected. A first tap selects, a second tap on the same tile clears it, and
 * a tap on another tile of the same game area swaps the two. Dragging makes the tile follow the
 * pointer and highlights the slot under it; on release the tile either swaps with that slot's tile
 * or tweens back home. SwitchCell exchanges the belongBlock links, animates both tiles and has the
 * area check its answer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Input reaches the cell only through the EventSystem interfaces; OnPointerClick is empty, so taps
/// are handled in OnPointerDown.
/// </summary>
public class Cell : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler,IPointerDownHandler
{
    /// <summary>
    /// Visual states applied by SetStatus; only select turns DragPar on, and bonus plays a fade
    /// without changing the sprite.
    /// </summary>
    public enum CellStatusType
    {
        normal,
        correct,
        select,
        selectWithoutPar,
        bonus
    }

    public Text letterText;
    public Image selfImage;
    public GameObject DragPar;
    public Image bonusImage;
    public Image lockImage;

    public CellStatusType statusType;
    public Sprite normalSprite;
    public Sprite correctSprite;
    public Sprite selectSprite;
    public Sprite bonusSprite;

    public Animator ani;
    public AnimationClip appearAniClip;

    /// <summary>
    /// When true, the cell becomes correct and finished as soon as it lands in EndDragOperation.
    /// </summary>
    public bool isHintFinish;


    [HideInInspector]
    public char letter;
    [HideInInspector]
    public Block belongBlock;

    /// <summary>
    /// Starts true and is cleared by SetCanCtrlFalse, SetFinish and SetLock, with nothing here
    /// setting it back; it gates taps and drags and decides whether another cell may be swapped
    /// onto this one.
    /// </summary>
    private bool canCtrl = true;
    /// <summary>
    /// Becomes true once the pointer has moved more than 15 pixels from the press point, and stays
    /// true until the drag ends, so later small moves still move the cell.
    /// </summary>
    private bool isDraging;
    public GameArea gameArea;

    private bool isSelected;
    private bool forbidenClickOperation;

    private Tween cellScaleTween;
    private Tween cellMoveTween;

    public bool pickedUp;
    /// <summary>
    /// Offset between the pointer's world point and the cell, captured on pointer down so the grab
    /// point stays under the finger while dragging.
    /// </summary>
    private Vector3 deltaPos;

    private bool isLockCell;

    /// <summary>
    /// The letter must be assigned before this call, because the text is copied from it only once.
    /// </summary>
    public void Init(GameArea gameArea)
    {
        this.gameArea = gameArea;
        letterText.text = letter.ToString();
    }

    public void OnPointerClick(PointerEventData eventData)
    {


    }


    public void forbidenClick(bool flag = true)
    {
        forbidenClickOperation = flag;
    }

    public void DisableAnimator()
    {
        StartCoroutine(DisableAniCor());
    }
    /// <summary>
    /// Waits for the appear clip plus two seconds, for example 2.5 s for a 0.5 s clip, before
    /// switching the animator off.
    /// </summary>
    private IEnumerator DisableAniCor()
    {
        yield return new WaitForSeconds(appearAniClip.length + 2);
        ani.enabled = false;
    }


    public void OnPointerDown(PointerEventData eventData)
    {
        BetaLog.Log.Error("OnPointerDown");
        if (!canCtrl)
        {
            BetaLog.Log.Error("OnPointerDown return");
            return;
        }
        ani.enabled = false;

        // The offset is recorded before the forbidden-click check, so a drag still keeps its grab
        // point when taps are ignored.
        Vector3 curScreenPosition = Camera.main.ScreenToWorldPoint(eventData.position);
        deltaPos = curScreenPosition - transform.position;

        if (forbidenClickOperation)
        {
            return;
        }

        // While the finger hint is active, a tap only triggers the hint for this slot and changes
        // no selection.
        if (PlayMaster.instance.classicGame.skillManager.fingerHint.isActive)
        {
            PlayMaster.instance.classicGame.skillManager.fingerHint.Hint(belongBlock);
            return;
        }

        // 未选中

        CheckCantMoveMask();

        if (PlayMaster.instance.cellClickSelected == null)
        {

            // Pops to 1.3 and then settles to 1.2. The tween is stored, so a later SetCellScale
            // can kill it.
            cellScaleTween = transform.DOScale(1.3f, 0.2f).OnComplete(() => SetCellScale(1.2f));

            SetStatus(CellStatusType.select);

            PlayMaster.instance.SetCellClickSelected(this);

            PlayMaster.instance.classicGame.StopGuide();

            return;
        }

        // 再次点击同一格子
        if (PlayMaster.instance.cellClickSelected == this)
        {
            SetCellScale(1f);

            SetStatus(CellStatusType.normal);

            PlayMaster.instance.SetCellClickSelected(null);

            PlayMaster.instance.classicGame.ContinueGuide();

            ResetCantMoveMask();

            return;
        }

        // A different cell was already selected. Both cells are reset and this one is highlighted.
        // The pair swaps only when the earlier cell's block lies in this cell's area; otherwise
        // this cell becomes the new selection.
        var prevSelected = PlayMaster.instance.cellClickSelected;

        prevSelected.SetCellScale(1f);
        prevSelected.SetStatus(CellStatusType.normal);

        SetCellScale(1.2f);
        SetStatus(CellStatusType.select);

        if (SameArea(prevSelected))
        {
            SwitchCell(this, prevSelected);
            PlayMaster.instance.SetCellClickSelected(null);
            return;
        }

        PlayMaster.instance.SetCellClickSelected(this);
    }


    //for 交换字母，如果另一个字母所在的block属于该gameArea，表示这两个字母可以交换
    public bool SameArea(Cell cell)
    {
        return gameArea.blockList.Contains(cell.belongBlock);
    }


    /// <summary>
    /// normal also restores scale 1. On a lock cell, correct keeps the normal sprite and fades in
    /// the lock icon. The bonus flash lasts about 0.4 s (0.2 s in, 0.2 s out). selectWithoutPar
    /// leaves DragPar as it was.
    /// </summary>
    public void SetStatus(CellStatusType status)
    {
        this.statusType = status;
        switch (status)
        {
            case CellStatusType.normal:
                selfImage.sprite = normalSprite;
                SetCellScale(1f);
                DragPar.SetActive(false);
                break;
            case CellStatusType.correct:

                selfImage.sprite = correctSprite;
                DragPar.SetActive(false);

                // 如果是锁，那么我们给他正常显示
                if (isLockCell)
                {
                    selfImage.sprite = normalSprite;
                    lockImage.DOFade(1, 0.1f);
                }

                break;
            case CellStatusType.select:
                selfImage.sprite = selectSprite;
                DragPar.SetActive(true);
                break;
            case CellStatusType.selectWithoutPar:
                selfImage.sprite = selectSprite;
                break;
            case CellStatusType.bonus:
                bonusImage.DOFade(1, 0.2f).OnComplete(() => bonusImage.DOFade(0f, 0.2f));
                DragPar.SetActive(false);
                break;
            default:
                selfImage.sprite = normalSprite;
                break;
        }
    }

    public CellStatusType GetStatusType()
    {
        return statusType;
    }

    public void SetUnSelect()
    {
        if (!canCtrl)
        {
            return;
        }
        isSelected = false;
    }

    /// <summary>
    /// Pauses the guide when a paused guide state exists, otherwise stops it. The cell then moves
    /// to the top UI group so it draws above the other tiles, and it grows relative to the game
    /// scale, for example 1.2 × 0.8 = 0.96.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {

        if (!JudgeCanDrag())
        {
            return;
        }


        if (PlayMaster.instance.classicGame.HasPauseGuideState())
        {
            PlayMaster.instance.classicGame.PauseGuide();
        }
        else
        {
            PlayMaster.instance.classicGame.StopGuide();
        }

        PlayMaster.instance.JoinHighestUIGroup(transform);
        SetCellScale(1.2f*PlayMaster.instance.classicGame.GetGameScaleDelta());

        SetStatus(CellStatusType.select);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!JudgeCanDrag())
        {
            return;
        }
        SetStatus(CellStatusType.select);
        ani.enabled = false;
        if (Vector3.Distance(eventData.position, eventData.pressPosition) > 15 || isDraging)
        {
            isDraging = true;
            SetDraggedPosition(eventData);
        }
    }

    /// <summary>
    /// Masks every unfinished area that does not own this cell's block and clears the mask on the
    /// area that does.
    /// </summary>
    public void CheckCantMoveMask()
    {
        foreach (var item in PlayMaster.instance.classicGame.gameAreaList)
        {
            if (!item.blockList.Contains(belongBlock))
            {
                if (!item.IsFinish())
                {
                    item.DoCantMoveMask();
                }
            }
            else
            {
                item.ResetCantMoveMask();
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!JudgeCanDrag())
        {
            return;
        }
        isDraging = false;

        CheckEndPosition();
    }

    /// <summary>
    /// Dragging is refused for cells that are finished or locked, and while either the finger hint
    /// or the word hint is active.
    /// </summary>
    private bool JudgeCanDrag()
    {
        if (!canCtrl)
        {
            return false;
        }


        if (PlayMaster.instance.classicGame.skillManager.fingerHint.isActive)
        {
            return false;
        }

        if (PlayMaster.instance.classicGame.skillManager.wordHint.isActive)
        {
            return false;
        }

        return true;
    }

    private void SetDraggedPosition(PointerEventData eventData)
    {
        Vector3 posOffset = Camera.main.ScreenToWorldPoint(eventData.position);
        // z is forced to 0 before the grab offset is subtracted.
        Vector3 pos = new Vector3(posOffset.x, posOffset.y, 0) - deltaPos;

        transform.position = pos;
        CheckNewPosition();
    }

    /// <summary>
    /// Killing the running tween without completing it keeps two scale tweens from fighting; each
    /// new scale takes 0.2 s.
    /// </summary>
    public void SetCellScale(float scale)
    {
        if (cellScaleTween != null)
        {
            cellScaleTween.Kill(false);
        }
        cellScaleTween = transform.DOScale(scale, 0.2f);
    }

    private void CheckNewPosition()
    {

        var blockList = gameArea.blockList;
        // A non-empty fixedBlockList replaces blockList as the set of drop targets.
        if (gameArea.fixedBlockList != null && gameArea.fixedBlockList.Count > 0)
        {
            // 有fixedBlockList，那么我们使用fixed进行查找，否则还是用blockList
            blockList = gameArea.fixedBlockList;
        }

        foreach (Block block in blockList)
        {
            if (block != this.belongBlock)
            {
                if (RectTransformUtility.RectangleContainsScreenPoint(block.blockRect, transform.position))
                {
                    // The check against select means the highlight and the switch sound play once
                    // when the cell enters a slot, not on every drag frame.
                    if (block.cell.CanCtrl() && block.cell.GetStatusType() != CellStatusType.select)
                    {
                        block.cell.ani.enabled = false;
                        block.cell.transform.DOScale(1.2f, 0.2f);
                        block.cell.SetStatus(CellStatusType.select);

                        Sound.instance.PlaySwitchLetter();
                    }
                }
                else
                {
                    // Slots not under the cell shrink back; their status is reset only when they
                    // are still controllable, so finished cells keep the correct look.
                    block.cell.SetCellScale(1f);
                    if (block.cell.CanCtrl())
                    {
                        block.cell.SetStatus(CellStatusType.normal);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tweens the cell to belongBlock, which after SwitchCell is already the new slot. The mask
    /// reset and the sound index reset run at once, while reparenting, status and the guide resume
    /// wait for the move to finish.
    /// </summary>
    public void EndDragOperation(bool isSwitched)
    {
        transform.DOScale(PlayMaster.instance.classicGame.GetGameScaleDelta(), PlayMaster.instance.ArtParam.activeCellMoveTime);
        if (cellMoveTween != null)
        {
            cellMoveTween.Kill();
            cellMoveTween = null;
        }
        cellMoveTween = transform.DOMove(belongBlock.transform.position, PlayMaster.instance.ArtParam.activeCellMoveTime).OnComplete(() =>
        {

            transform.SetParent(belongBlock.transform);
            DragPar.SetActive(false);

            // A hint-placed cell lands as correct and is locked through SetFinish.
            if (isHintFinish)
            {
   
                SetStatus(CellStatusType.correct);
                SetFinish();
            }
            else
            {
                SetStatus(CellStatusType.normal);
            }

            if (isSwitched)
            {
                Sound.instance.Play(Sound.Others.swap);
            }
            else
            {
                Sound.instance.Play(Sound.Others.endrag);
            }

            SetCellScale(1f);
            PlayMaster.instance.classicGame.ContinueGuide();
        });
        ResetCantMoveMask();
        Sound.instance.ResetSwitchLetterIndex();
    }
    private void ResetCantMoveMask()
    {
        foreach (var item in PlayMaster.instance.classicGame.gameAreaList)
        {
            item.ResetCantMoveMask();
        }
    }


    /// <summary>
    /// Swaps with each controllable slot under the cell. When none is found, the cell returns to
    /// its own slot and the shared selection is cleared.
    /// </summary>
    private void CheckEndPosition()
    {
        bool change = false;
        var blockList = gameArea.blockList;
        if (gameArea.fixedBlockList != null && gameArea.fixedBlockList.Count > 0)
        {
            // 有fixedBlockList，那么我们使用fixed进行查找，否则还是用blockList
            blockList = gameArea.fixedBlockList;
        }

        for (int i = 0; i < blockList.Count; i++)
        {
            if (blockList[i] != this.belongBlock)
            {
                if (RectTransformUtility.RectangleContainsScreenPoint(blockList[i].blockRect, transform.position)
                    && blockList[i].cell.CanCtrl())
                {
                    change = true;
                    SwitchCell(this, blockList[i].cell);
                }
            }
        }

        if (!change)
        {
            EndDragOperation(false);
            PlayMaster.instance.SetCellClickSelected(null);
        }
    }



    /// <summary>
    /// The links are exchanged before the animations start, because both end-of-move methods read
    /// belongBlock as their target. The answer check uses the calling cell's gameArea and is
    /// skipped once that area is finished.
    /// </summary>
    public void SwitchCell(Cell activeCell, Cell passiveCell)
    {
        var tmpBlock = activeCell.belongBlock;
        activeCell.belongBlock = passiveCell.belongBlock;
        passiveCell.belongBlock = tmpBlock;

        activeCell.belongBlock.cell = activeCell;
        passiveCell.belongBlock.cell = passiveCell;

        activeCell.EndDragOperation(true);
        // The passive cell ends at normal status and unit local scale after it is reparented into
        // its new slot.
        passiveCell.PassiveEndDragOperation(() => {

            passiveCell.SetStatus(CellStatusType.normal);
            passiveCell.transform.DOKill(false);
            passiveCell.transform.localScale = Vector3.one;
        });

        PlayMaster.instance.classicGame.comboManager.AddASwitchCount();
        PlayMaster.instance.classicGame.swichTimes++;

        PlayMaster.instance.SetCellClickSelected(null);
        if (!gameArea.IsFinish())
        {
            gameArea.CheckAnswer();
        }

    }

    /// <summary>
    /// Moves with the passive duration and ease curve; the callback runs only after reparenting.
    /// </summary>
    public void PassiveEndDragOperation(System.Action finishCallback)
    {

        PlayMaster.instance.JoinPriorUIGroup(transform);

        DragPar.SetActive(false);

        transform.DOScale(PlayMaster.instance.classicGame.GetGameScaleDelta(), PlayMaster.instance.ArtParam.passiveCellMoveTime);
        if (cellMoveTween != null)
        {
            cellMoveTween.Kill();
            cellMoveTween = null;
        }
        cellMoveTween = transform.DOMove(belongBlock.transform.position, PlayMaster.instance.ArtParam.passiveCellMoveTime).SetEase(PlayMaster.instance.ArtParam.cellMoveCurve).OnComplete(() =>
        {

            transform.SetParent(belongBlock.transform);

            if (null != finishCallback)
            {
                finishCallback();
            }
        });
    }

    public void SetColor(Color color)
    {
        selfImage.color = color;
    }

    public bool CanCtrl()
    {
        return canCtrl;
    }

    public void SetCanCtrlFalse()
    {
        canCtrl = false;
    }

    /// <summary>
    /// Control is cleared before the status change, so the cell can no longer be dragged or
    /// swapped.
    /// </summary>
    public void SetFinish()
    {
        canCtrl = false;
        SetStatus(CellStatusType.correct);
    }
    /// <summary>
    /// The lock icon appears only when the cell is later set to correct.
    /// </summary>
    public void SetLock()
    {
        canCtrl = false;
        isLockCell = true;
    }


    public void Pick()
    {
        pickedUp = true;
    }

    public void ResetPick()
    {
        pickedUp = false;
    }
}
