/*
 * Plays the background music through one looping AudioSource. Play picks the clip by Type, and
 * nothing is played while the player's music setting is off; ToggleMusic flips that setting and
 * stops or resumes the music. Awake exposes the component through the static instance.
 */
using UnityEngine;

public class Music : MonoBehaviour
{
    public AudioSource audioSource;

    /// <summary>
    /// Each Type's number is its index into musicClips, so the array must follow the enum order.
    /// </summary>
    public AudioClip[] musicClips;

    public static Music instance;

    public enum Type
    {
        Menu,
        Main_0
    }

    /// <summary>
    /// The type last asked for, resumed when the music is switched back on.
    /// </summary>
    private Type currentType = Type.Menu;

    void Awake()
    {
        instance = this;
    }

    public bool IsEnabled()
    {
        return AppFacade.Instance.GetDataManager().PlayerData.MusicIsOn;
    }

    public void Play(Type type)
    {
        currentType = type;
        if (IsEnabled())
        {
            audioSource.clip = musicClips[(int)type];
            audioSource.loop = true;
            audioSource.Play();
        }
    }

    public void ToggleMusic()
    {
        AppFacade.Instance.GetDataManager().PlayerData.MusicIsOn = !IsEnabled();
        if (IsEnabled())
        {
            Play(currentType);
        }
        else
        {
            audioSource.Stop();
        }
    }
}
