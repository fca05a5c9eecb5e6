// Stand-in for DOTween's entry points: the DOTween class (To for float and int, Sequence,
// defaultAutoPlay), the getter/setter/callback delegates and the option enums the game names.
// Tweens run on the player loop (see Tween.cs); Engine.Reset drops them all.
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>Whether new tweens and sequences play at once or wait for Play().</summary>
    public enum AutoPlay { None, All }

    public enum PathType { Linear }

    public enum PathMode { Full3D }

    public static class DOTween
    {
        public static AutoPlay defaultAutoPlay = AutoPlay.All;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new ValueTweener<float>(null, getter, setter, endValue, duration, Lerps.Float);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new ValueTweener<int>(null, getter, setter, endValue, duration, Lerps.Int);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }
}
