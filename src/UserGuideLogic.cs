/*
 * Holds four independent flags for whether the normal, finger, word or super hint guide is
 * running, each exposed as a plain read-write property.
 */
using DG.Tweening;
using UnityEngine; 

public class UserGuideLogic
{
    /// <summary>
    /// All four fields start false, and the setters store the value with no check or side effect,
    /// so a flag stays set until code writes false.
    /// </summary>
    private bool m_inNormalHintGuideMode = false;
    private bool m_inFingerHintGuideMode = false;
    private bool m_inWordHintGuideMode = false;
    private bool m_inSuperHintGuideMode = false; 
    public UserGuideLogic()
    {
    }

    public bool InNormalHintGuideMode
    {
        get
        {
            return m_inNormalHintGuideMode;
        }
        set
        {
            m_inNormalHintGuideMode = value;
        }
    }

    public bool InSuperHintGuideMode
    {
        get
        {
            return m_inSuperHintGuideMode;
        }
        set
        {
            m_inSuperHintGuideMode = value;
        }
    }

    public bool InFingerHintGuideMode
    {
        get
        {
            return m_inFingerHintGuideMode;
        }
        set
        {
            m_inFingerHintGuideMode = value;
        }
    }

    public bool InWordHintGuideMode
    {
        get
        {
            return m_inWordHintGuideMode;
        }
        set
        {
            m_inWordHintGuideMode = value;
        }
    }
}
