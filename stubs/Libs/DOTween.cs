// Stand-in for DOTween (DG.Tweening): no animation; every tween sets its end value at once.
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public enum Ease { InOutExpo }
    public enum LoopType { Yoyo }

    public class Tween { }
    public class Tweener : Tween { }
    public sealed class Sequence : Tween { }

    public static class DOTween
    {
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            setter(endValue);
            return new Tweener();
        }

        public static Sequence Sequence() { return new Sequence(); }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) { target.position = endValue; return new Tweener(); }
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) { target.localPosition = endValue; return new Tweener(); }
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) { target.eulerAngles = endValue; return new Tweener(); }
        /// <summary>
        /// Sets the world eulerAngles, whereas DOTween's DOLocalRotate turns the local rotation;
        /// the two differ once the parent is rotated.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration) { target.eulerAngles = endValue; return new Tweener(); }
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) { return new Tweener(); }
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) { target.localScale = endValue; return new Tweener(); }
        public static Tweener DOScale(this Transform target, float endValue, float duration) { target.localScale = new Vector3(endValue, endValue, endValue); return new Tweener(); }
        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) { target.sizeDelta = endValue; return new Tweener(); }
        public static int DOKill(this Component target, bool complete = false) { return 0; }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t) { return s; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }
        /// <summary>
        /// Loops are ignored, so a Yoyo tween stays at its end value, while in DOTween it keeps
        /// moving back and forth.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { return t; }
    }
}
