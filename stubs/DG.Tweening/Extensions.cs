// Stand-in for DOTween's extension methods: the tween settings and callbacks
// (TweenSettingsExtensions), Play and Kill (TweenExtensions, Kill tolerates a null tween), the
// transform shortcuts and DOKill (ShortcutExtensions) and the UI shortcuts (ShortcutExtensions46).
// A shortcut's target is the component it was called on.
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>Eases by the curve, read over its own time span.</summary>
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            t.m_EaseCurve = animCurve;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.m_Delay = delay;
            return t;
        }

        /// <summary>-1 loops for ever; each loop restarts from the start value.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.m_Loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_OnStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_OnUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_OnComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_OnKill = action;
            return t;
        }

        /// <summary>Adds the tween at the end of the sequence; it then plays only as part of it.</summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.AddPart(t);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && !t.m_Killed && t.m_Sequence == null) t.m_Playing = true;
            return t;
        }

        /// <summary>Stops the tween (with complete, after setting its end value and running
        /// OnComplete) and runs OnKill. Nothing happens for a null or already killed tween.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null) return;
            t.DoKill(complete);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.position, x => target.position = x, endValue, duration, Lerps.Vector3);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.localPosition, x => target.localPosition = x, endValue, duration, Lerps.Vector3);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.localPosition.x, x =>
            {
                var p = target.localPosition;
                target.localPosition = new Vector3(x, p.y, p.z);
            }, endValue, duration, Lerps.Float);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.localPosition.y, y =>
            {
                var p = target.localPosition;
                target.localPosition = new Vector3(p.x, y, p.z);
            }, endValue, duration, Lerps.Float);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.localScale, x => target.localScale = x, endValue, duration, Lerps.Vector3);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Turns the Euler angles to the end angles.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.eulerAngles, x => target.eulerAngles = x, endValue, duration, Lerps.Vector3);
        }

        /// <summary>Moves by the offset; several blendable moves on one transform add up.</summary>
        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration)
        {
            return new BlendableMoveTweener(target, byValue, duration);
        }

        /// <summary>Moves the position along the waypoints, starting from where the transform is
        /// when the tween starts. Only linear paths exist; the resolution and gizmo colour are
        /// not used.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution, Color? gizmoColor)
        {
            return new PathTweener(target, path, duration);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.color.a, a =>
            {
                var c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration, Lerps.Float);
        }

        /// <summary>Kills every tween whose target is this component; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.KillByTarget(target, complete);
        }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.alpha, a => target.alpha = a, endValue, duration, Lerps.Float);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.color.a, a =>
            {
                var c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration, Lerps.Float);
        }

        /// <summary>The end value is kept between 0 and 1.</summary>
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.fillAmount, x => target.fillAmount = x, Mathf.Clamp01(endValue), duration, Lerps.Float);
        }

        public static Tweener DOColor(this Text target, Color endValue, float duration)
        {
            return new ValueTweener<Color>(target, () => target.color, x => target.color = x, endValue, duration, Lerps.Color);
        }
    }
}
