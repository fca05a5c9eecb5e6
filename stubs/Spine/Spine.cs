// Stand-in for spine-unity, the skeletal animation runtime: SkeletonGraphic (a UI skeleton) with
// its AnimationState, which records the animations it is asked to play (nothing is animated),
// and SkeletonUtility / SkeletonUtilityBone, which the game's SkeletonUtilityConstraint registers
// with. The constraint type itself is the game's (src/Spine/Unity), so registration takes a
// MonoBehaviour here.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class AnimationState
    {
        /// <summary>Every animation set, in order, as "track:name" (nothing is animated).</summary>
        public readonly List<string> Played = new List<string>();

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Played.Add(trackIndex + ":" + animationName);
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        readonly Spine.AnimationState m_State = new Spine.AnimationState();

        public Spine.AnimationState AnimationState { get { return m_State; } }
    }

    public class SkeletonUtility : MonoBehaviour
    {
        /// <summary>The constraints registered now.</summary>
        public readonly List<MonoBehaviour> Constraints = new List<MonoBehaviour>();

        public void RegisterConstraint(MonoBehaviour constraint)
        {
            if (!Constraints.Contains(constraint)) Constraints.Add(constraint);
        }

        public void UnregisterConstraint(MonoBehaviour constraint)
        {
            Constraints.Remove(constraint);
        }
    }

    public class SkeletonUtilityBone : MonoBehaviour { }
}
