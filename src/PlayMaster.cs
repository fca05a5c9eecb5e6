/*
 * Root of the level screen in the Main scene. Start parses the current level's areas and lays out
 * the board through ClassicGame.Init. It keeps the cell picked by a click while a second one is
 * awaited, and moves UI objects between three layers: the base layer, the prior layer drawn above
 * the dim mask, and the highest layer above everything. The callers put objects back themselves.
 */
using System.Collections.Generic;
using BetaLog;
using UnityEngine;
using UnityEngine.UI;

public class PlayMaster : MonoBehaviour
{
    public static PlayMaster instance;

    public ClassicGame classicGame;
    public UserGuid userGuide;
    public ArtParam ArtParam;
    /// <summary>
    /// Dim mask shown while a hint waits for a choice; the prior layer is drawn above it.
    /// </summary>
    public Image PriorMask;

    public Transform baseUIGroup;
    public Transform priorUIGroup;
    public Transform highestUIGroup;

    private Cell m_CellClickSelected;

    /// <summary>
    /// The cell picked by a click, waiting for the second click of a swap; null when none is.
    /// </summary>
    public Cell cellClickSelected
    {
        get { return m_CellClickSelected; }
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        LevelData levelData = AppFacade.Instance.GetDataManager().LevelData;
        levelData.Init();
        classicGame.Init();

        Log.Info("PlayMaster: level " + (levelData.currentAbsLevel + 1) + " (chapter " + levelData.currentChapter + ") laid out in " + classicGame.gameAreaList.Count + " areas");
        for (int i = 0; i < classicGame.gameAreaList.Count; i++)
        {
            GameArea area = classicGame.gameAreaList[i];
            List<string> rows = area.wordContentList.ConvertAll(content => content.GetFinishAnswer());
            Log.Info("PlayMaster: area " + (i + 1) + " rows " + string.Join(" ", rows.ToArray()) + " (answers " + string.Join(" ", area.answerList.ToArray()) + ")");
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void SetCellClickSelected(Cell cell)
    {
        m_CellClickSelected = cell;
    }

    /// <summary>
    /// Drops the clicked cell before a hint starts: the cell goes back to normal and the masks
    /// over the other areas are lifted.
    /// </summary>
    public void ResetCoverClick()
    {
        if (m_CellClickSelected == null)
        {
            return;
        }
        m_CellClickSelected.SetStatus(Cell.CellStatusType.normal);
        foreach (GameArea area in classicGame.gameAreaList)
        {
            area.ResetCantMoveMask();
        }
        m_CellClickSelected = null;
    }

    public void JoinPriorUIGroup(Transform target)
    {
        target.SetParent(priorUIGroup);
    }

    public void JoinHighestUIGroup(Transform target)
    {
        target.SetParent(highestUIGroup);
    }

    public void JoinBaseUIGroup(Transform target)
    {
        target.SetParent(baseUIGroup);
    }

    /// <summary>
    /// An answer of a row not yet solved, or an empty string when every row is solved.
    /// </summary>
    public string GetAnUnFinishAnswer()
    {
        foreach (GameArea area in classicGame.gameAreaList)
        {
            var answers = area.GetListOfUnFinishAnswers();
            if (answers.Count > 0)
            {
                return answers[0];
            }
        }
        return string.Empty;
    }
}
