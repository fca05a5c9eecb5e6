// Stand-in for the Java side of Unity's Android player (com.unity3d.player.UnityPlayer): its
// currentActivity, which the game hands to Java calls that want an activity.
using UnityEngine;

namespace com.unity3d.player
{
    [JavaClass("com.unity3d.player.UnityPlayer")]
    public static class UnityPlayer
    {
        public static readonly UnityPlayerActivity currentActivity = new UnityPlayerActivity();
    }

    /// <summary>The game's one activity; it carries nothing.</summary>
    public class UnityPlayerActivity { }
}
