// Stand-in for the DOTween package (DG.Tweening): real tweens advanced by World's frame loop. A tween reads its
// start value when it starts, lands exactly on its end value when its time is up, then calls OnComplete once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce
    }
    public enum LoopType { Incremental }
    public enum RotateMode { Fast, FastBeyond360 }
    public enum UpdateType { Fixed }

    public class Tween
    {
        internal object target;
        internal float duration, elapsed, delay, delayElapsed, overshoot = 1.70158f, timeScale = 1;
        internal Ease ease = Ease.OutQuad;
        internal bool speedBased, fixedUpdate, started, playing = true, killed, completed, nested;
        internal int loops = 1, loopsDone;
        internal TweenCallback onComplete, onStart;
        /// <summary>Reads the start value; returns how to apply an eased position (and the distance, for speed-based tweens).</summary>
        internal Func<(Action<float> apply, float distance)> setup;
        Action<float> apply;

        public bool active => !killed;

        internal void Kill(bool complete)
        {
            if (killed) return;
            if (complete && !completed) { Start(); Finish(); return; }
            killed = true;
        }

        internal virtual void Start()
        {
            if (started) return;
            started = true;
            if (setup != null)
            {
                var (a, distance) = setup();
                apply = a;
                if (speedBased) duration = duration > 0 ? distance / duration : 0;
            }
            onStart?.Invoke();
        }

        /// <summary>Advances by dt; returns the time left over once the tween completed.</summary>
        internal virtual float Advance(float dt)
        {
            if (killed || completed) return dt;
            dt *= timeScale;
            if (delayElapsed < delay) { delayElapsed += dt; if (delayElapsed < delay) return 0; dt = delayElapsed - delay; }
            Start();
            if (killed) return dt;
            elapsed += dt;
            if (elapsed < duration)
            {
                apply?.Invoke(EaseValue(elapsed / duration));
                return 0;
            }
            float left = elapsed - duration;
            apply?.Invoke(1);
            loopsDone++;
            if (loops < 0 || loopsDone < loops) { elapsed = 0; Restart(); return 0; }
            Finish();
            return left;
        }

        internal virtual void Restart() { started = false; }

        void Finish()
        {
            completed = true;
            onComplete?.Invoke();
            if (!nested) Kill(false);
        }

        float EaseValue(float t) => Eases.Evaluate(ease, t, overshoot);

    }

    public class Tweener : Tween { }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        int index;

        /// <summary>
        /// A sequence's own ease is never applied here, because its Advance does not call
        /// EaseValue; DOTween eases the whole timeline of a sequence.
        /// </summary>
        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t)
        {
            t.nested = true;
            DOTween.tweens.Remove(t);
            items.Add(t);
            return this;
        }
        public Sequence AppendInterval(float seconds) => Append(new Tween { duration = seconds, ease = Ease.Linear });
        public Sequence AppendCallback(TweenCallback callback) => Append(new Tween { duration = 0, onComplete = callback });

        internal override float Advance(float dt)
        {
            if (killed || completed) return dt;
            dt *= timeScale;
            if (delayElapsed < delay) { delayElapsed += dt; if (delayElapsed < delay) return 0; dt = delayElapsed - delay; }
            Start();
            while (index < items.Count)
            {
                Tween t = items[index];
                float left = t.Advance(dt);
                if (!t.completed && !t.killed) return 0;
                dt = left;
                index++;
                if (killed) return 0;
            }
            loopsDone++;
            if (loops < 0 || loopsDone < loops)
            {
                index = 0;
                foreach (Tween t in items) { t.completed = false; t.started = false; t.elapsed = 0; t.delayElapsed = 0; t.loopsDone = 0; }
                return 0;
            }
            completed = true;
            onComplete?.Invoke();
            if (!nested) Kill(false);
            return dt;
        }
    }

    static class Eases
    {
        public static float Evaluate(Ease e, float t, float s)
        {
            const float pi = Mathf.PI;
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - Mathf.Cos(t * pi / 2);
                case Ease.OutSine: return Mathf.Sin(t * pi / 2);
                case Ease.InOutSine: return -(Mathf.Cos(pi * t) - 1) / 2;
                case Ease.InQuad: return t * t;
                case Ease.Unset: case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - Mathf.Pow(-2 * t + 2, 2) / 2;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - Mathf.Pow(1 - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - Mathf.Pow(-2 * t + 2, 3) / 2;
                case Ease.InQuart: return Mathf.Pow(t, 4);
                case Ease.OutQuart: return 1 - Mathf.Pow(1 - t, 4);
                case Ease.InOutQuart: return t < 0.5f ? 8 * Mathf.Pow(t, 4) : 1 - Mathf.Pow(-2 * t + 2, 4) / 2;
                case Ease.InQuint: return Mathf.Pow(t, 5);
                case Ease.OutQuint: return 1 - Mathf.Pow(1 - t, 5);
                case Ease.InOutQuint: return t < 0.5f ? 16 * Mathf.Pow(t, 5) : 1 - Mathf.Pow(-2 * t + 2, 5) / 2;
                case Ease.InExpo: return t == 0 ? 0 : Mathf.Pow(2, 10 * t - 10);
                case Ease.OutExpo: return t == 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
                case Ease.InOutExpo: return t == 0 || t == 1 ? t : t < 0.5f ? Mathf.Pow(2, 20 * t - 10) / 2 : (2 - Mathf.Pow(2, -20 * t + 10)) / 2;
                case Ease.InCirc: return 1 - Mathf.Sqrt(1 - t * t);
                case Ease.OutCirc: return Mathf.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc: return t < 0.5f ? (1 - Mathf.Sqrt(1 - 4 * t * t)) / 2 : (Mathf.Sqrt(1 - Mathf.Pow(-2 * t + 2, 2)) + 1) / 2;
                case Ease.InBack: return (s + 1) * t * t * t - s * t * t;
                case Ease.OutBack: return 1 + (s + 1) * Mathf.Pow(t - 1, 3) + s * Mathf.Pow(t - 1, 2);
                case Ease.InOutBack:
                    float s2 = s * 1.525f;
                    return t < 0.5f ? Mathf.Pow(2 * t, 2) * ((s2 + 1) * 2 * t - s2) / 2 : (Mathf.Pow(2 * t - 2, 2) * ((s2 + 1) * (t * 2 - 2) + s2) + 2) / 2;
                case Ease.InElastic: return t == 0 || t == 1 ? t : -Mathf.Pow(2, 10 * t - 10) * Mathf.Sin((t * 10 - 10.75f) * (2 * pi / 3));
                case Ease.OutElastic: return t == 0 || t == 1 ? t : Mathf.Pow(2, -10 * t) * Mathf.Sin((t * 10 - 0.75f) * (2 * pi / 3)) + 1;
                case Ease.InOutElastic: return t < 0.5f ? (1 - Evaluate(Ease.OutElastic, 1 - 2 * t, s)) / 2 : (1 + Evaluate(Ease.OutElastic, 2 * t - 1, s)) / 2;
                case Ease.InBounce: return 1 - Evaluate(Ease.OutBounce, 1 - t, s);
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                case Ease.InOutBounce: return t < 0.5f ? (1 - Evaluate(Ease.OutBounce, 1 - 2 * t, s)) / 2 : (1 + Evaluate(Ease.OutBounce, 2 * t - 1, s)) / 2;
                default: return t;
            }
        }
    }

    /// <summary>As DOTween's: safe to call on a null tween.</summary>
    public static class TweenExtensions
    {
        public static bool IsActive(this Tween t) => t != null && !t.killed;
        public static bool IsPlaying(this Tween t) => t != null && !t.killed && t.playing && !t.completed;
        public static void Kill(this Tween t, bool complete = false) => t?.Kill(complete);
        public static T Pause<T>(this T t) where T : Tween { if (t != null) t.playing = false; return t; }
        /// <summary>
        /// Yields null each frame until the tween completes or is killed, whereas DOTween returns a
        /// YieldInstruction for the coroutine to yield.
        /// </summary>
        public static IEnumerator WaitForCompletion(this Tween t)
        {
            while (t != null && !t.killed && !t.completed) yield return null;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween { t.ease = ease; t.overshoot = overshoot; return t; }
        public static T SetSpeedBased<T>(this T t, bool speedBased = true) where T : Tween { t.speedBased = speedBased; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        // Only LoopType.Incremental is called: each loop starts from where the last one ended.
        public static T SetLoops<T>(this T t, int loops, LoopType type) where T : Tween { t.loops = loops; return t; }
        public static T SetUpdate<T>(this T t, UpdateType type) where T : Tween { t.fixedUpdate = type == UpdateType.Fixed; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static Tweener DOTimeScale(this Tween t, float endValue, float duration) =>
            DOTween.To(() => t.timeScale, x => t.timeScale = x, endValue, duration);
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static void KillAll() { tweens.Clear(); }

        internal static void Advance(float dt, bool fixedStep)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed) continue;
                if (t.fixedUpdate != fixedStep || !t.playing) continue;
                try { t.Advance(dt); }
                catch (Exception e) { Debug.LogException(e); t.Kill(false); }
            }
            tweens.RemoveAll(t => t.killed);
        }

        internal static T Add<T>(T t, object target) where T : Tween
        {
            t.target = target;
            tweens.Add(t);
            return t;
        }

        public static Sequence Sequence() => Add(new Sequence(), null);

        public static int Kill(object target, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
                if (t.target != null && (Equals(t.target, target) || (t.target is Component c && ReferenceEquals(c.gameObject, target)))) { t.Kill(complete); n++; }
            return n;
        }

        internal static Tweener Make<T>(Func<T> getter, Action<T> setter, Func<T, T> end, float duration, Func<T, T, float, T> lerp, Func<T, T, float> distance, object target)
        {
            var tw = new Tweener { duration = duration };
            tw.setup = () =>
            {
                T from = getter(), to = end(from);
                return (p => setter(lerp(from, to, p)), distance(from, to));
            };
            return Add(tw, target);
        }

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration) =>
            Make(getter, setter, _ => endValue, duration, Mathf.LerpUnclamped, (a, b) => Mathf.Abs(b - a), null);
        public static Tweener To(Func<Color> getter, Action<Color> setter, Color endValue, float duration) =>
            Make(getter, setter, _ => endValue, duration, ColorLerp, (a, b) => 1, null);

        internal static Color ColorLerp(Color a, Color b, float p) => new Color(a.r + (b.r - a.r) * p, a.g + (b.g - a.g) * p, a.b + (b.b - a.b) * p, a.a + (b.a - a.a) * p);
    }

    public static class ShortcutExtensions
    {
        static Tweener Float(object target, Func<float> get, Action<float> set, float end, float duration) =>
            DOTween.Make(get, set, _ => end, duration, Mathf.LerpUnclamped, (a, b) => Mathf.Abs(b - a), target);
        static Tweener Vec3(object target, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end, float duration) =>
            DOTween.Make(get, set, end, duration, Vector3.LerpUnclamped, Vector3.Distance, target);
        static Tweener Col(object target, Func<Color> get, Action<Color> set, Color end, float duration) =>
            DOTween.Make(get, set, _ => end, duration, DOTween.ColorLerp, (a, b) => 1, target);

        // Transform
        public static Tweener DOMove(this Transform t, Vector3 end, float duration, bool snapping = false) =>
            Vec3(t, () => t.position, v => t.position = v, _ => end, duration);
        /// <summary>
        /// Every shortcut here ignores the snapping argument; in DOTween, true rounds the tweened
        /// values to whole numbers.
        /// </summary>
        public static Tweener DOMoveY(this Transform t, float end, float duration, bool snapping = false) =>
            Float(t, () => t.position.y, y => t.position = new Vector3(t.position.x, y, t.position.z), end, duration);
        public static Tweener DOLocalMoveX(this Transform t, float end, float duration, bool snapping = false) =>
            Float(t, () => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z), end, duration);
        public static Tweener DOLocalMoveY(this Transform t, float end, float duration, bool snapping = false) =>
            Float(t, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), end, duration);
        public static Tweener DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) =>
            Vec3(t, () => t.eulerAngles, v => t.eulerAngles = v, from => Target(from, end, mode), duration);
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) =>
            Vec3(t, () => t.localEulerAngles, v => t.localEulerAngles = v, from => Target(from, end, mode), duration);
        public static Tweener DOScaleX(this Transform t, float end, float duration) =>
            Float(t, () => t.localScale.x, x => t.localScale = new Vector3(x, t.localScale.y, t.localScale.z), end, duration);
        public static Tweener DOScaleY(this Transform t, float end, float duration) =>
            Float(t, () => t.localScale.y, y => t.localScale = new Vector3(t.localScale.x, y, t.localScale.z), end, duration);
        /// <summary>
        /// elasticity is ignored: the scale swings as a sine whose size shrinks linearly to zero
        /// and lands back on the start scale, whereas DOTween uses elasticity to set how far the
        /// back-swing goes.
        /// </summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            var tw = new Tweener { duration = duration, ease = Ease.Linear };
            tw.setup = () =>
            {
                Vector3 from = t.localScale;
                return (p => t.localScale = p >= 1 ? from : from + punch * Mathf.Sin(p * Mathf.PI * Mathf.Max(1, vibrato)) * (1 - p), 0);
            };
            return DOTween.Add(tw, t);
        }
        public static int DOKill(this Component c, bool complete = false) => DOTween.Kill(c, complete);

        // Euler targets: Fast takes the shortest way round, the other modes add the full value.
        static Vector3 Target(Vector3 from, Vector3 end, RotateMode mode)
        {
            if (mode != RotateMode.Fast) return mode == RotateMode.FastBeyond360 ? end : from + end;
            return new Vector3(from.x + Mathf.DeltaAngle(from.x, end.x), from.y + Mathf.DeltaAngle(from.y, end.y), from.z + Mathf.DeltaAngle(from.z, end.z));
        }

        // Rigidbody2D
        public static Tweener DOMove(this Rigidbody2D rb, Vector2 end, float duration, bool snapping = false) =>
            Vec3(rb, () => rb.position, v => rb.position = v, _ => end, duration);
        public static Tweener DOMoveY(this Rigidbody2D rb, float end, float duration, bool snapping = false) =>
            Float(rb, () => rb.position.y, y => rb.position = new Vector2(rb.position.x, y), end, duration);
        public static Tweener DORotate(this Rigidbody2D rb, float end, float duration) =>
            DOTween.Make(() => rb.rotation, a => rb.rotation = a, from => end, duration, Mathf.LerpUnclamped, (a, b) => Mathf.Abs(b - a), rb);

        // UI and audio
        public static Tweener DOAnchorPosY(this RectTransform r, float end, float duration, bool snapping = false) =>
            Float(r, () => r.anchoredPosition.y, y => r.anchoredPosition = new Vector2(r.anchoredPosition.x, y), end, duration);
        public static Tweener DOFade(this AudioSource a, float end, float duration) => Float(a, () => a.volume, v => a.volume = v, end, duration);
        public static Tweener DOColor(this Graphic g, Color end, float duration) => Col(g, () => g.color, c => g.color = c, end, duration);
        public static Tweener DOFade(this Graphic g, float end, float duration) =>
            Float(g, () => g.color.a, a => g.color = new Color(g.color.r, g.color.g, g.color.b, a), end, duration);
    }
}

namespace DG.Tweening.Core
{
    // spinSwitch imports this namespace and calls nothing from it; a namespace needs a type to exist.
    public delegate T DOGetter<out T>();
}
