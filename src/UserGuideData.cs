/*
 * Tutorial flags: which novice guides were shown, which teach_* analytics steps were already
 * reported, and which hints a purchase unlocked early. Each flag lives in prefs under the name that
 * UserGuidConst (or PrefKeys) gives it and is read from there when asked.
 */
public class UserGuideData : IData
{
    /// <summary>
    /// Nothing is cached: each getter reads prefs and each setter writes them, so the flags are
    /// correct whether or not this is called.
    /// </summary>
    public void Initilize()
    {
    }

    #region 新手引导
    /// <summary>
    /// 第二关引导已完成
    /// </summary>
    public bool NoviceGuidance_SecondLevel
    {
        // This flag is keyed by PrefKeys while the rest use UserGuidConst. Changing any key string
        // makes already-stored flags read false again for existing players.
        get { return UPlayerPrefs.GetBool(PrefKeys.NoviceGuidance_SecondLevel, false); }
        set { UPlayerPrefs.SetBool(PrefKeys.NoviceGuidance_SecondLevel, value); }
    }

    /// <summary>
    /// 固定字母引导已完成
    /// </summary>
    public bool Noviceguidance_FiexedLetter
    {
        // False by default, so on a fresh install, or after the key is deleted, the guide counts
        // as not done.
        get { return UPlayerPrefs.GetBool(UserGuidConst.Noviceguidance_FiexedLetter, false); }
        set { UPlayerPrefs.SetBool(UserGuidConst.Noviceguidance_FiexedLetter, value); }
    }

    /// <summary>
    /// 组提示引导已完成
    /// </summary>
    public bool Noviceguidance_GroupHintGuidance
    {
        // This key is separate from Teach_group_hint's key, so setting one leaves the other
        // unchanged.
        get { return UPlayerPrefs.GetBool(UserGuidConst.Noviceguidance_GroupHintGuidance, false); }
        set { UPlayerPrefs.SetBool(UserGuidConst.Noviceguidance_GroupHintGuidance, value); }
    }
    #endregion

    #region 内购解锁提示 (购买后提前解锁提示1-4)
    /// <summary>
    /// The four unlock flags are independent keys. This class never resets any of them, so once set
    /// true, a flag stays true until something assigns false.
    /// </summary>
    public bool PurchaseUnlockH1
    {
        get { return UPlayerPrefs.GetBool(UserGuidConst.PurchaseUnlockH1, false); }
        set { UPlayerPrefs.SetBool(UserGuidConst.PurchaseUnlockH1, value); }
    }

    public bool PurchaseUnlockH2
    {
        get { return UPlayerPrefs.GetBool(UserGuidConst.PurchaseUnlockH2, false); }
        set { UPlayerPrefs.SetBool(UserGuidConst.PurchaseUnlockH2, value); }
    }

    public bool PurchaseUnlockH3
    {
        get { return UPlayerPrefs.GetBool(UserGuidConst.PurchaseUnlockH3, false); }
        set { UPlayerPrefs.SetBool(UserGuidConst.PurchaseUnlockH3, value); }
    }

    public bool PurchaseUnlockH4
    {
        get { return UPlayerPrefs.GetBool(UserGuidConst.PurchaseUnlockH4, false); }
        set { UPlayerPrefs.SetBool(UserGuidConst.PurchaseUnlockH4, value); }
    }
    #endregion

    #region 教学打点 (只报一次)
    /// <summary>
    /// Each teach flag reads false until set. Setting it true after a step is reported is what lets
    /// a later read skip that step.
    /// </summary>
    public bool Teach_loadlevel1
    {
        get { return UPlayerPrefs.GetBool(UserGuidConst.teach_loadlevel1, false); }
        set { UPlayerPrefs.SetBool(UserGuidConst.teach_loadlevel1, value); }
    }

    public bool Teach_level1_spell1
    {
        get { return UPlayerPrefs.GetBool(UserGuidConst.teach_level1_spell1, false); }
        set { UPlayerPrefs.SetBool(UserGuidConst.teach_level1_spell1, value); }
    }

    public bool Teach_level1pass_popup
    {
        get { return UPlayerPrefs.GetBool(UserGuidConst.teach_level1pass_popup, false); }
        set { UPlayerPrefs.SetBool(UserGuidConst.teach_level1pass_popup, value); }
    }

    /// <summary>
    /// Every get is a PlayerPrefs read, so reading a flag often, such as every frame, repeats that
    /// lookup each time.
    /// </summary>
    public bool Teach_loadlevel2
    {
        get { return UPlayerPrefs.GetBool(UserGuidConst.teach_loadlevel2, false); }
        set { UPlayerPrefs.SetBool(UserGuidConst.teach_loadlevel2, value); }
    }

    public bool Teach_level2_spell1
    {
        get { return UPlayerPrefs.GetBool(UserGuidConst.teach_level2_spell1, false); }
        set { UPlayerPrefs.SetBool(UserGuidConst.teach_level2_spell1, value); }
    }

    /// <summary>
    /// The two level-2 spell flags use separate keys, so each step is tracked on its own; setting
    /// one does not imply the other.
    /// </summary>
    public bool Teach_level2_spell2
    {
        get { return UPlayerPrefs.GetBool(UserGuidConst.teach_level2_spell2, false); }
        set { UPlayerPrefs.SetBool(UserGuidConst.teach_level2_spell2, value); }
    }

    /// <summary>
    /// Setters write to PlayerPrefs but do not call Save, so the flag only reaches disk when
    /// something saves prefs.
    /// </summary>
    public bool Teach_level2_switch
    {
        get { return UPlayerPrefs.GetBool(UserGuidConst.teach_level2_switch, false); }
        set { UPlayerPrefs.SetBool(UserGuidConst.teach_level2_switch, value); }
    }

    public bool Teach_level2_2_btn
    {
        get { return UPlayerPrefs.GetBool(UserGuidConst.teach_level2_2_btn, false); }
        set { UPlayerPrefs.SetBool(UserGuidConst.teach_level2_2_btn, value); }
    }

    public bool Teach_level2pass_popup
    {
        get { return UPlayerPrefs.GetBool(UserGuidConst.teach_level2pass_popup, false); }
        set { UPlayerPrefs.SetBool(UserGuidConst.teach_level2pass_popup, value); }
    }

    public bool Teach_right_word
    {
        get { return UPlayerPrefs.GetBool(UserGuidConst.teach_right_word, false); }
        set { UPlayerPrefs.SetBool(UserGuidConst.teach_right_word, value); }
    }

    public bool Teach_normalhint_use
    {
        get { return UPlayerPrefs.GetBool(UserGuidConst.teach_normalhint_use, false); }
        set { UPlayerPrefs.SetBool(UserGuidConst.teach_normalhint_use, value); }
    }

    /// <summary>
    /// The use and choose flags of a hint are independent keys, so one can be true while the other
    /// is still false.
    /// </summary>
    public bool Teach_fingerhint_use
    {
        get { return UPlayerPrefs.GetBool(UserGuidConst.teach_fingerhint_use, false); }
        set { UPlayerPrefs.SetBool(UserGuidConst.teach_fingerhint_use, value); }
    }

    public bool Teach_fingerhint_choose
    {
        get { return UPlayerPrefs.GetBool(UserGuidConst.teach_fingerhint_choose, false); }
        set { UPlayerPrefs.SetBool(UserGuidConst.teach_fingerhint_choose, value); }
    }

    public bool Teach_wordhint_use
    {
        get { return UPlayerPrefs.GetBool(UserGuidConst.teach_wordhint_use, false); }
        set { UPlayerPrefs.SetBool(UserGuidConst.teach_wordhint_use, value); }
    }

    public bool Teach_wordhint_choose
    {
        get { return UPlayerPrefs.GetBool(UserGuidConst.teach_wordhint_choose, false); }
        set { UPlayerPrefs.SetBool(UserGuidConst.teach_wordhint_choose, value); }
    }

    public bool Teach_superhint_use
    {
        get { return UPlayerPrefs.GetBool(UserGuidConst.teach_superhint_use, false); }
        set { UPlayerPrefs.SetBool(UserGuidConst.teach_superhint_use, value); }
    }

    /// <summary>
    /// The bonus flags are independent, so setting Teach_bonus_first does not mark
    /// Teach_bonus_full_first.
    /// </summary>
    public bool Teach_bonus_first
    {
        get { return UPlayerPrefs.GetBool(UserGuidConst.teach_bonus_first, false); }
        set { UPlayerPrefs.SetBool(UserGuidConst.teach_bonus_first, value); }
    }

    public bool Teach_bonus_full_first
    {
        get { return UPlayerPrefs.GetBool(UserGuidConst.teach_bonus_full_first, false); }
        set { UPlayerPrefs.SetBool(UserGuidConst.teach_bonus_full_first, value); }
    }

    /// <summary>
    /// Like every flag here, this one has no cached copy, so a value written elsewhere under the
    /// same key is seen on the next read.
    /// </summary>
    public bool Teach_group_hint
    {
        get { return UPlayerPrefs.GetBool(UserGuidConst.teach_group_hint, false); }
        set { UPlayerPrefs.SetBool(UserGuidConst.teach_group_hint, value); }
    }
    #endregion
}
