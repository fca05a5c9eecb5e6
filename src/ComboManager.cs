/*
 * Keeps a running count of correct answers and activates a praise object for each step of a streak
 * from its second answer on. Switches made since the last shown combo are counted, and too many of
 * them reset the streak.
 */
using UnityEngine;

public class ComboManager : MonoBehaviour
{ 
    private ClassicGame classicGame;

    private int correctTimes;
    private int switchTimes;

    public GameObject[] ComboGameObjectList;

    public void Init(ClassicGame classicGame)
    {
        this.classicGame = classicGame;
    }

    /// <summary>
    /// Adds count to the streak. A positive count that leaves the streak above one shows object
    /// streak - 2, capped at 4, so ComboGameObjectList needs five entries. Example: a streak of 1
    /// plus 1 gives index 0, and a streak of 8 still uses 4. A shown combo also resets the switch
    /// count.
    /// </summary>
    public void Combo(int count)
    {
        correctTimes += count;
        if (count > 0 && correctTimes > 1)
        {
            int comboIndex = correctTimes - 2;
            if (comboIndex >= 0)
            {
                if (comboIndex > 4)
                {
                    comboIndex = 4;
                }
                // Turning the object off first lets one that is still active be enabled again.
                if (ComboGameObjectList[comboIndex].activeSelf)
                {
                    ComboGameObjectList[comboIndex].SetActive(false);
                }
                ComboGameObjectList[comboIndex].SetActive(true);

                //report data
                ReportDataManager.GamePlay_Praise(comboIndex);
            }

            switchTimes = 0;
        }
    }

    /// <summary>
    /// 中断combo
    /// </summary>
    public void BreakCombo()
    {
        correctTimes = 0;
    }

    /// <summary>
    /// The eleventh switch since the last shown combo resets the streak, and so does every further
    /// switch until the next shown combo.
    /// </summary>
    public void AddASwitchCount()
    {
        switchTimes++;
        if (switchTimes > 10)
        {
            BreakCombo();
        }
    }
}
