// Replacement for DOTween (DG.Tweening): tweens and sequences that the engine stand-in drives every
// frame. Each tween runs from the value its target has when it starts to its end value.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using V4 = System.Numerics.Vector4;

namespace DG.Tweening {
    /// <summary>
    /// Only two of DOTween's ease types are kept here. OutQuad comes first, so it is the default,
    /// as it is in DOTween.
    /// </summary>
    public enum Ease { OutQuad, Linear }
    public enum LoopType { Restart, Yoyo, Incremental }
    public delegate void TweenCallback();

    public class Tween {
        internal const float Eps = 1e-4f;
        internal float duration;
        internal double position;
        internal bool unscaled, started, complete;
        internal Ease ease;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal Func<V4> getter;
        internal Action<V4> setter;
        internal V4 target;
        internal bool relative;
        // The offset from the start value at a point of the tween, for punch and shake.
        internal Func<float, V4> shape;
        V4 from, change;

        public void Kill() {
            complete = true;
            DOTween.tweens.Remove(this);
        }

        internal void Start() {
            if (started) return;
            started = true;
            Begin();
        }

        internal virtual void Begin() {
            from = getter();
            change = relative ? target : target - from;
        }

        internal virtual void Apply(float t) {
            setter(shape != null ? from + shape(t) : from + change * (ease == Ease.Linear ? t : t * (2f - t)));
        }

        /// <summary>Moves the tween to the given seconds from its start; false once it has completed.</summary>
        internal bool Seek(double seconds) {
            if (complete) return false;
            Start();
            position = seconds;
            while (position - loopsDone * duration >= duration - Eps) {
                Apply(Phase(1f));
                if (loops >= 0 && loopsDone + 1 >= loops) {
                    complete = true;
                    onComplete?.Invoke();
                    return false;
                }
                loopsDone++;
                if (loopType == LoopType.Incremental) from += change;
            }
            Apply(Phase((float)((position - loopsDone * duration) / duration)));
            return true;
        }

        float Phase(float t) { return loopType == LoopType.Yoyo && loopsDone % 2 == 1 ? 1f - t : t; }
    }

    public class Sequence : Tween {
        readonly List<(Tween tween, float at)> items = new List<(Tween, float)>();

        public Sequence Append(Tween t) {
            DOTween.tweens.Remove(t);
            items.Add((t, duration));
            duration += t.duration * Math.Max(1, t.loops);
            return this;
        }

        public Sequence AppendInterval(float interval) {
            duration += interval;
            return this;
        }

        internal override void Begin() { }

        internal override void Apply(float t) {
            float time = t * duration;
            foreach ((Tween tween, float at) in items) if (time >= at - Eps) tween.Seek(Math.Max(0f, time - at));
        }
    }

    public static class DOTween {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static DOTween() {
            Engine.Ticked += Tick;
            Engine.Resetting += tweens.Clear;
        }

        public static Sequence Sequence() { return Add(new Sequence()); }

        // A zero-length tween applies its end value at once; it completes on the next frame.
        internal static T Add<T>(T t) where T : Tween {
            tweens.Add(t);
            if (t.duration <= 0f && !(t is Sequence)) { t.Start(); t.Apply(1f); }
            return t;
        }

        static void Tick() {
            foreach (Tween t in tweens.ToList()) {
                if (!t.complete && !t.Seek(t.position + (t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime))) tweens.Remove(t);
            }
        }
    }

    public static class ShortcutExtensions {
        static V4 V(Vector3 v) { return new V4(v.x, v.y, v.z, 0f); }
        static Vector3 V3(V4 v) { return new Vector3(v.X, v.Y, v.Z); }

        static Tween To(Func<V4> getter, Action<V4> setter, V4 target, float duration, Func<float, V4> shape = null) {
            return DOTween.Add(new Tween { getter = getter, setter = setter, target = target, duration = duration, shape = shape });
        }

        static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration) {
            return To(() => new V4(getter(), 0f, 0f, 0f), v => setter(v.X), new V4(endValue, 0f, 0f, 0f), duration);
        }

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration) {
            return To(() => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static Tween DOFade(this Graphic target, float endValue, float duration) {
            return To(() => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);
        }

        public static Tween DOColor(this Graphic target, Color endValue, float duration) {
            return To(() => new V4(target.color.r, target.color.g, target.color.b, target.color.a), v => target.color = new Color(v.X, v.Y, v.Z, v.W), new V4(endValue.r, endValue.g, endValue.b, endValue.a), duration);
        }

        /// <summary>
        /// snapping is ignored here, whereas DOTween's snapping rounds the moved value to whole
        /// numbers.
        /// </summary>
        public static Tween DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) {
            return To(() => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration);
        }

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration) {
            return To(() => target.localPosition.y, y => target.localPosition.y = y, endValue, duration);
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration) {
            return To(() => V(target.localScale), v => target.localScale = V3(v), V(endValue), duration);
        }

        /// <summary>Swings the scale by punch, vibrato times, and ends where it began.</summary>
        public static Tween DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity) {
            return To(() => V(target.localScale), v => target.localScale = V3(v), V4.Zero, duration, t => {
                float swing = (float)Math.Sin(t * Math.PI * vibrato);
                return V(punch) * (swing < 0f ? swing * elasticity : swing) * (1f - t);
            });
        }

        /// <summary>Moves the position by random offsets within strength that die out, ending where it began.</summary>
        public static Tween DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato, float randomness) {
            // vibrato and randomness are ignored here: each frame draws a fresh random offset on
            // every axis, scaled by strength and fading to zero, whereas DOTween shakes vibrato
            // times and uses randomness to vary the direction.
            System.Random random = new System.Random();
            return To(() => V(target.position), v => target.position = V3(v), V4.Zero, duration,
                t => new V4((float)random.NextDouble() * 2f - 1f, (float)random.NextDouble() * 2f - 1f, (float)random.NextDouble() * 2f - 1f, 0f) * V(strength) * (1f - t));
        }

        /// <summary>Rotates by byValue on top of whatever else turns the transform.</summary>
        public static Tween DOBlendableLocalRotateBy(this Transform target, Vector3 byValue, float duration) {
            V4 applied = V4.Zero;
            Tween tween = To(() => applied, v => { target.localEulerAngles += V3(v - applied); applied = v; }, V(byValue), duration);
            tween.relative = true;
            return tween;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
