// Stands in for DOTween (DG.Tweening): tweens that move their value over scaled game time, stepped by Engine.Frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { OutQuad, OutCirc, InOutCirc }
    public enum LoopType { Yoyo }
    public enum RotateMode { Fast, FastBeyond360 }

    public abstract class Tween
    {
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal float elapsed;
    }

    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> apply;

        /// <summary>begin runs on the tween's first frame: it reads the start value and gives the setter for a 0..1 progress.</summary>
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target; this.duration = duration; this.begin = begin;
            DOTween.Add(this);
        }

        /// <summary>Advances by dt; false when finished.</summary>
        internal bool Step(float dt)
        {
            if (target == null) return false;
            apply ??= begin();
            elapsed += dt;
            int n = Math.Max(loops, 1);
            bool end = loops >= 0 && elapsed >= duration * n;
            int loop = end || duration <= 0 ? n - 1 : (int)(elapsed / duration);
            float p = end || duration <= 0 ? 1 : elapsed / duration - loop;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
            apply(DOTween.Evaluate(ease, p));
            if (!end) return true;
            onComplete?.Invoke();
            return false;
        }
    }

    public static class DOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();
        static bool hooked;

        internal static void Add(Tweener t)
        {
            if (!hooked) { hooked = true; Engine.Frame += Update; }
            tweens.Add(t);
        }

        static void Update()
        {
            foreach (var t in tweens.ToArray())
                if (!t.Step(Time.deltaTime)) tweens.Remove(t);
        }

        internal static float Evaluate(Ease e, float p)
        {
            switch (e)
            {
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (p - 1) * (p - 1));
                case Ease.InOutCirc:
                    return p < 0.5f ? (1 - (float)Math.Sqrt(1 - 4 * p * p)) / 2 : (1 + (float)Math.Sqrt(1 - (2 * p - 2) * (2 * p - 2))) / 2;
                default: return p * (2 - p);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener Vec(UnityEngine.Object o, Func<Vector3> get, Action<Vector3> set, Vector3 to, float d, Func<Vector3, Vector3> end = null) =>
            new Tweener(o, d, () => { var a = get(); var b = end == null ? to : end(a); return p => set(a + (b - a) * p); });

        static Tweener Num(UnityEngine.Object o, Func<float> get, Action<float> set, float to, float d) =>
            new Tweener(o, d, () => { float a = get(); return p => set(a + (to - a) * p); });

        public static Tweener DOMove(this Transform t, Vector3 to, float d) => Vec(t, () => t.position, v => t.position = v, to, d);
        /// <summary>
        /// The whole position is written each frame with the other two axes held at their start
        /// values, so any change made to those axes during the tween is undone. DOTween's DOMoveY
        /// and DOLocalMoveX read the current vector each frame and change only their one axis.
        /// </summary>
        public static Tweener DOMoveY(this Transform t, float y, float d) => Vec(t, () => t.position, v => t.position = v, default, d, a => new Vector3(a.x, y, a.z));
        public static Tweener DOLocalMoveX(this Transform t, float x, float d) => Vec(t, () => t.localPosition, v => t.localPosition = v, default, d, a => new Vector3(x, a.y, a.z));
        public static Tweener DOScale(this Transform t, Vector3 to, float d) => Vec(t, () => t.localScale, v => t.localScale = v, to, d);

        /// <summary>Fast turns each angle the short way; FastBeyond360 turns the full difference.</summary>
        public static Tweener DORotate(this Transform t, Vector3 to, float d, RotateMode mode = RotateMode.Fast) =>
            Vec(t, () => t.eulerAngles, v => t.eulerAngles = v, to, d, a => mode == RotateMode.FastBeyond360 ? to
                : a + new Vector3(Mathf.DeltaAngle(a.x, to.x), Mathf.DeltaAngle(a.y, to.y), Mathf.DeltaAngle(a.z, to.z)));

        public static Tweener DOOrthoSize(this Camera c, float to, float d) => Num(c, () => c.orthographicSize, v => c.orthographicSize = v, to, d);
        public static Tweener DOValue(this Slider s, float to, float d) => Num(s, () => s.value, v => s.value = v, to, d);
    }
}
