/*
 * Plays game sound effects through one shared AudioSource, and most play methods first check the
 * player's sound setting. Clips are picked from arrays by enum value, index or rotating counter,
 * and Awake exposes the component through the static instance.
 */
using UnityEngine;

public partial class Sound : MonoBehaviour
{
  public AudioSource audioSource;

  public AudioClip[] settlementClips;
  public AudioClip[] switchLetters;
  [HideInInspector]
  public AudioClip[] buttonClips;
  [HideInInspector]
  public AudioClip[] otherClips;
  [HideInInspector]
  public AudioClip[] comboClips;

  /// <summary>
  /// Set in Awake, so it refers to the last Sound component that woke.
  /// </summary>
  public static Sound instance;
  /// <summary>
  /// Index in switchLetters of the clip for the next PlaySwitchLetter call.
  /// </summary>
  private int switchLetterIndex = 0;

  public enum Button : byte
  {
    Default,
  }

  /// <summary>
  /// Each value's number is its index into otherClips, so the array must follow this order.
  /// </summary>
  public enum Others : byte
  {
    ButtonClose,
    ClaimCoin,
    DialogPopup,
    GamePlay,
    TurnPage,
    GP_Switch,
    GP_SwitchWrong,
    GP_Right_Word,
    GP_Bonus_Word,
    GP_Bonus_Word_Repeat,
    GP_Bonus,
    GP_Bonus_Full,
    GP_Hint1_Launch,
    GP_Hint1_Focus,
    GP_Hint2_Focus,
    GP_Hint3_Focus,
    GP_Hint4_Focus,
    GP_Clearance,
    GP_Fireworks,
    Gift_open,
    Coin_get,
    Botton_no,
    // Values the game plays; appended so the numbers above stay.
    Bonus,
    Bonus_Gift_Get,
    Bonus_Progress_Get,
    Close,
    CoinCollect,
    CompleteSuccess,
    Correct,
    endrag,
    greenBoxUnlocked,
    Hint,
    HintCost,
    HintHit,
    Incorrect,
    PIGGY_BREAK,
    SoundButton,
    SuperHint,
    swap,
    Win,
    WinPanelClose,
    WordHintScan
  }

  /// <summary>
  /// Combo levels (ComboManager's combo index 0-4); each value is its index into comboClips.
  /// </summary>
  public enum Combo : byte
  {
    First,
    Second,
    Third,
    Fourth,
    Fifth
  }

  void Awake()
  {
    instance = this;
  }

  #region PlaySound Clip
  public bool IsEnabled()
  {
    return AppFacade.Instance.GetDataManager().PlayerData.SfxIsOn;
  }

  /// <summary>
  /// 播放过关时数字音效
  /// </summary>
  public void PlaySettlement(int index)
  {
    if (IsEnabled())
    {
      // Indexes past the end replay the last clip: with 5 clips, index 7 plays clip 4.
      if (index < settlementClips.Length)
      {
        Play(settlementClips[index]);
      }
      else
      {
        Play(settlementClips[settlementClips.Length - 1]);
      }
    }
  }
  /// <summary>
  /// 播放字母交换声音
  /// </summary>
  public void PlaySwitchLetter()
  {
    if (!IsEnabled())
    {
      return;
    }
    // Cycles through the clips: with 3 clips, successive calls play 0, 1, 2 and then 0 again.
    Play(switchLetters[switchLetterIndex]);
    switchLetterIndex++;
    if (switchLetterIndex >= switchLetters.Length)
    {
      ResetSwitchLetterIndex();
    }
  }

  public void ResetSwitchLetterIndex()
  {
    switchLetterIndex = 0;
  }

  /// <summary>
  /// 播放指定音效
  /// </summary>
  public void Play(AudioClip clip)
  {
    // Does not check IsEnabled, so callers must do that themselves.
    audioSource.PlayOneShot(clip);
  }
  /// <summary>
  /// Plays the AudioSource passed in, not the audioSource field.
  /// </summary>
  public void Play(AudioSource audioSource)
  {
    if (IsEnabled())
      audioSource.Play();
  }
  public void PlayButton(Button type = Button.Default)
  {
    if (IsEnabled())
    {
      audioSource.PlayOneShot(buttonClips[(int)type]);
    }
  }
  /// <summary>
  /// 播放指定按钮音效
  /// </summary>
  public void Play(Others type, float volume = 1f)
  {
    if (IsEnabled())
    {
      audioSource.PlayOneShot(otherClips[(int)type], volume);
    }
  }
  /// <summary>
  /// 播放连击音效
  /// </summary>
  public void Play(Combo type, float volume = 1f)
  {
    if (IsEnabled())
    {
      audioSource.PlayOneShot(comboClips[(int)type], volume);
    }
  }

  private void OnApplicationPause(bool pause)
  {
    if (pause)
    {
      audioSource.Pause();
    }
    else
    {
      audioSource.UnPause();
    }
  }
  #endregion
}
